/*
 * Drives melee rounds through SceneTest: each test builds a round with StartRound, equips a holder
 * through Armed, lands hits with Scenes.Swing or Scenes.Touch and lets time pass with Frames. It
 * then reads the state left on GameController, LevelController and the bots. The checks cover
 * stuns, kills, charge use, lost lives and the reward panel.
 */
using GBNHelpers;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class MeleeTests : SceneTest
{
    [Fact]
    public void WeaponKillsABotAndFistsOnlyStunIt()
    {
        GameController game = StartRound();
        LevelController level = LevelController.instance;
        GameObject player = game.player.gameObject;
        GameObject bot = level.Bots[0];

        // An unarmed swing only stuns: the bot object survives and the score stays 0.
        Scenes.Swing(player, bot);
        Assert.True(bot != null);
        Assert.Equal(BotController.BotState.Stunned, bot.GetComponent<BotController>().state);
        Assert.Equal(0, game.Score);
        // Frames(1.6f) runs about 80 frames of 0.02 s, long enough for the stun to end and the bot
        // to chase again.
        Frames(1.6f);
        Assert.Equal(BotController.BotState.RunToPlayer, bot.GetComponent<BotController>().state);

        // With weapon 6 and five charges the same bot dies; a destroyed Unity object compares
        // equal to null, which the next assert relies on.
        Scenes.Swing(Armed(player, 6, 5), bot);
        Assert.True(bot == null);
        // The round started with three bots, so one kill leaves two, and that one kill spends one
        // charge, 5 becoming 4.
        Assert.Equal(2, level.Bots.Count);
        Assert.Equal("10", game.ScoreText.text);
        Assert.Equal("1", game.KillCounterText.text);
        Assert.Equal("+10", BonusMoneyForKillVisualize.instance.GetComponent<UnityEngine.UI.Text>().text);
        Assert.NotNull(GameObject.Find("Blood"));
        Assert.Equal(4, game.playerWeapons.weapons[6].bulletsInMag);
    }

    [Fact]
    public void OneSwingSpendsOneChargeAndTheLastSpawnsTheThrowable()
    {
        PlayerPrefs.SetInt("difficulty", 1);
        GameController game = StartRound();
        LevelController level = LevelController.instance;
        GameObject player = Armed(game.player.gameObject, 6, 2);
        GameObject weapon = game.playerWeapons.weapons[6].gameObject;
        GameObject first = level.Bots[0], second = level.Bots[1];
        // Both touches fall inside one ActivateTrigger/DeactivateTrigger window, so the two kills
        // cost a single charge: 2 becomes 1 and nothing is thrown yet.
        weapon.SendMessage("ActivateTrigger");
        Scenes.Touch(weapon, first);
        Scenes.Touch(weapon, second);
        weapon.SendMessage("DeactivateTrigger");
        Assert.Equal(2, game.Kills);
        Assert.Equal(1, game.playerWeapons.weapons[6].bulletsInMag);
        Assert.Null(GameObject.Find("Thrown weapon"));

        // The next swing spends the last charge; at 0 the weapon is thrown, leaving the player
        // unarmed on Scenes.Fists.
        Scenes.Swing(player, level.Bots[0]);
        Assert.Equal(0, game.playerWeapons.weapons[6].bulletsInMag);
        Assert.NotNull(GameObject.Find("Thrown weapon"));
        Assert.True(game.playerWeapons.isUnarmed);
        Assert.Equal(Scenes.Fists, game.playerWeapons.currentWeaponId);
    }

    [Fact]
    public void BotHitCostsALifeStunsAndDisarmsThePlayer()
    {
        GameController game = StartRound();
        LevelController level = LevelController.instance;
        GameObject player = Armed(game.player.gameObject, 29, 3);
        Scenes.Swing(Armed(level.Bots[0], 6, 5), player);

        // Lives go from 3 to 2, and the icon at index 2, the third, is hidden.
        Assert.Equal(2, game.Lives);
        Assert.False(game.LiveIcons[2].activeSelf);
        Assert.True(player.GetComponent<FirstPersonController>().isStunned);
        Assert.True(game.playerWeapons.isUnarmed);
        // The player's weapon 29 is dropped as the last pickup, keeping its id and its 3 charges,
        // three units in front of the player.
        PickUpWeapon dropped = level.WeaponSpawnPoints[level.WeaponSpawnPoints.Count - 1].GetComponent<PickUpWeapon>();
        Assert.Equal(29, dropped.WeaponId);
        Assert.Equal(3, dropped.Ammo);
        Assert.Equal(0, (dropped.transform.position - (player.transform.position + player.transform.forward * 3)).sqrMagnitude);
    }

    [Fact]
    public void PunchStunsThePlayerAndAPunchWhileStunnedCostsALife()
    {
        GameController game = StartRound();
        GameObject bot = LevelController.instance.Bots[0];
        bot.GetComponent<WeaponController>().ChangeWeaponToZERO();
        // An unarmed bot's first punch only stuns the player and costs no life.
        Scenes.Swing(bot, game.player.gameObject);
        Assert.Equal(3, game.Lives);
        Assert.True(game.player.GetComponent<FirstPersonController>().isStunned);

        // After 0.6 s one more punch still leaves 3 lives, while the punch straight after it costs
        // one.
        Frames(0.6f);
        Scenes.Swing(bot, game.player.gameObject);
        Assert.Equal(3, game.Lives);
        Scenes.Swing(bot, game.player.gameObject);
        Assert.Equal(2, game.Lives);
    }

    [Fact]
    public void FourthKillOpensTheRewardPanelOnce()
    {
        PlayerPrefs.SetInt("difficulty", 2);
        GameController game = StartRound();
        // Difficulty 2 starts five bots, and five charges cover four kills; the loop makes the
        // first three, one short of the panel.
        GameObject player = Armed(game.player.gameObject, 6, 5);
        for (int i = 0; i < 3; i++) Scenes.Swing(player, LevelController.instance.Bots[0]);
        Assert.False(game.ScreenSuperReward.activeSelf);

        Scenes.Swing(player, LevelController.instance.Bots[0]);
        Assert.True(game.ScreenSuperReward.activeSelf);
        // The open panel freezes time and disables the player controller.
        Assert.Equal(0, Time.timeScale);
        Assert.False(game.playerController.isActive);

        game.SuperReward(25);
        // Four kills at 10 each plus the 25 reward give 40 + 25 = 65.
        Assert.Equal("65", game.ScoreText.text);
        Assert.False(game.ScreenSuperReward.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(game.playerController.isActive);
        Assert.Contains("Super Reward Given", GBNFlurry.Instance.events);

        // After four kills one charge is left; refilling to 5 lets a fifth kill show that the
        // panel does not reopen.
        game.playerWeapons.weapons[6].bulletsInMag = 5;
        Scenes.Swing(player, LevelController.instance.Bots[0]);
        Assert.False(game.ScreenSuperReward.activeSelf);
    }

    [Fact]
    public void KillsOfEarlierRoundsCountAndClosingThePanelShowsItsAd()
    {
        // GlobalKills carries over between rounds, so with 3 stored the first kill of this round
        // is the fourth and opens the panel.
        GameController.GlobalKills = 3;
        GameController game = StartRound();
        Scenes.Swing(Armed(game.player.gameObject, 6, 5), LevelController.instance.Bots[0]);
        Assert.True(game.ScreenSuperReward.activeSelf);

        // Closing without a reward shows the ad and resumes time, and the score keeps only the 10
        // from the kill.
        game.CloseSuperRewardPanel();
        Assert.Equal(new[] { "missiontrigger1" }, GBNHZshow.Instance.shown);
        Assert.False(game.ScreenSuperReward.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(10, game.Score);
    }
}
