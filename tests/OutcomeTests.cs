/*
 * Checks how a round ends or is left: losing every life, the short grace in which repeated hits
 * cost one life, clearing the bots, endless waves, and pausing or leaving through buttons. Each
 * test drives a round with hits, Player.Kill, GameController calls and Frames, then checks
 * screens, Time.timeScale, lives, the money saved under %MONEY% and the recorded ads and events.
 */
using Action = System.Action;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class OutcomeTests : SceneTest
{
    // A paused round left by a button: money saved, the scene loaded, time running again.
    static void Leave(GameController game, int score, Action button, string scene)
    {
        game.Score = score;
        // SetPause(false) pauses, as PauseAndLeaving shows, so the button is pressed from a paused
        // state and must restore time scale 1 and save the score as money.
        game.SetPause(false);
        button();
        Assert.Equal(scene, SceneManager.loadedScene);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(score, PlayerPrefs.GetFloat("%MONEY%"));
    }

    [Fact]
    public void LosingTheLastLifeEndsTheRoundAndTheLoseAdWaits()
    {
        PlayerPrefs.SetFloat("%MONEY%", 30);
        GameController game = StartRound();
        GameObject bot = Armed(LevelController.instance.Bots[0], 6, 5);
        for (int hit = 0; hit < 3; hit++)
        {
            Scenes.Swing(bot, game.player.gameObject);
            // Waiting 0.4 s between hits takes each one past the grace, so three hits take all
            // three lives.
            Frames(0.4f);
        }

        Assert.Equal(0, game.Lives);
        Assert.Equal(0, game.LiveIcons.Count(icon => icon.activeSelf));
        Assert.False(game.playerController.isActive);
        Assert.True(GameObject.Find("sndDie").GetComponent<AudioSource>().isPlaying);
        Assert.True(game.ScreenLose.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Losing saves no money: the stored 30 is unchanged.
        Assert.Equal(30, PlayerPrefs.GetFloat("%MONEY%"));
        Assert.DoesNotContain("lose", GBNHZshow.Instance.shown);
        Assert.False(game.ShowTheseButtonsAfterTime[0].activeSelf);

        // 0.2 s later the lose ad has been shown and every delayed button is active.
        Frames(0.2f);
        Assert.Contains("lose", GBNHZshow.Instance.shown);
        Assert.All(game.ShowTheseButtonsAfterTime, button => Assert.True(button.activeSelf));
        // SetPause(true) does not give control back on the lose screen.
        game.SetPause(true);
        Assert.False(game.playerController.isActive);
    }

    [Fact]
    public void HitsWithinTheGraceCostOneLife()
    {
        GameController game = StartRound();
        Player player = game.player.GetComponent<Player>();
        // Two kills in the same frame cost one life; after about 18 frames, or 0.35 s, a third
        // kill costs another.
        player.Kill();
        player.Kill();
        Assert.Equal(2, game.Lives);
        Frames(0.35f);
        player.Kill();
        Assert.Equal(1, game.Lives);
    }

    [Fact]
    public void KillingTheLastBotWinsThePrizeForTheDifficulty()
    {
        PlayerPrefs.SetFloat("%MONEY%", 20);
        PlayerPrefs.SetInt("difficulty", 2);
        GameController game = StartRound();
        GameObject player = Armed(game.player.gameObject, 6, 100);
        while (LevelController.instance.Bots.Count > 0) Scenes.Swing(player, LevelController.instance.Bots[0]);

        Assert.True(game.ScreenWin.activeSelf);
        // Difficulty 2 starts five bots, so 50 from kills plus the 110 won are added to the saved
        // 20; difficulty rises to 3, which the win event reports.
        Assert.Equal(20 + 50 + 110, PlayerPrefs.GetFloat("%MONEY%"));
        Assert.Equal(50 + 110, game.ScoreInThisRun);
        Assert.Equal(3, PlayerPrefs.GetInt("difficulty"));
        Assert.Contains("Player win: Level 0, Difficulty 3", GBNFlurry.Instance.events);
    }

    [Fact]
    public void EndlessModeSendsTheNextWaveWhenOneBotIsLeft()
    {
        PlayerPrefs.SetInt("endlessmode", 1);
        GameController game = StartRound();
        GameObject player = Armed(game.player.gameObject, 6, 5);
        // Three bots start; when the second kill leaves one, a wave of 3 is added, giving 4, and
        // the round is not won.
        Scenes.Swing(player, LevelController.instance.Bots[0]);
        Assert.Equal(2, LevelController.instance.Bots.Count);
        Scenes.Swing(player, LevelController.instance.Bots[0]);

        Assert.Equal(1 + 3, LevelController.instance.Bots.Count);
        Assert.Equal(1, game.Wave);
        Assert.False(game.ScreenWin.activeSelf);

        // Where every point is hidden from the player but too near it, the wave spawns no bot.
        GameObject.Find("Wall").transform.position = new Vector3(-20, 2, 0);
        game.player.position = new Vector3(-30, 0, 0);
        LevelController.instance.MinRadiusToBot = 10000;
        // Three kills leave one of the four bots, which starts wave 2; Wait(5000) fails the test
        // instead of hanging if that spawn never finishes, and the wave counts though it adds no
        // bot.
        Scenes.Swing(player, LevelController.instance.Bots[0]);
        Scenes.Swing(player, LevelController.instance.Bots[0]);
        Assert.True(Task.Run(() => Scenes.Swing(player, LevelController.instance.Bots[0])).Wait(5000));
        Assert.Single(LevelController.instance.Bots);
        Assert.Equal(2, game.Wave);
    }

    [Fact]
    public void PauseAndLeaving()
    {
        GameController game = StartRound();
        Object.FindObjectOfType<PauseAds>().BTN_PauseClick();
        Assert.Equal(new[] { "pause" }, GBNHZshow.Instance.shown);
        game.SetPause(false);
        Assert.Equal(0, Time.timeScale);
        Assert.False(game.player.GetComponent<FirstPersonController>().enabled);
        game.SetPause(true);
        Assert.Equal(1, Time.timeScale);
        Assert.True(game.player.GetComponent<FirstPersonController>().enabled);
        // The URL is passed through unchanged to Application.openedURL.
        game.OpenGameURL("https://example.org/arena");
        Assert.Equal("https://example.org/arena", Application.openedURL);

        // Replay saves 55; LoadMenu(true) then leaves the next round's 70 unsaved, while
        // LoadMenu() saves 80.
        Leave(game, 55, () => game.Replay(), "Game");
        game = StartRound();
        game.Score = 70;
        game.LoadMenu(true);
        Assert.Equal(55, PlayerPrefs.GetFloat("%MONEY%"));
        game = StartRound();
        Leave(game, 80, () => game.LoadMenu(), "Menu");
    }
}
