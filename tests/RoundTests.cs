using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : SceneTest
{
    [Fact]
    public void RoundStartsFromTheSave()
    {
        PlayerPrefs.SetFloat("%MONEY%", 70.9f);
        PlayerPrefs.SetInt("difficulty", 2);
        PlayerPrefs.SetString("selectedItem", "Katana");
        GameController game = StartRound();
        LevelController level = LevelController.instance;

        Assert.Equal(5, level.Bots.Count);
        Assert.All(level.Bots, bot => Assert.True(Physics.Linecast(bot.transform.position + Vector3.up, game.player.position, level.WallsOnly)));
        Assert.Contains(level.BotSpawnPoints, point => (point.transform.position - game.player.position).sqrMagnitude == 0);
        Assert.Equal(5, level.WeaponSpawnPoints.Count);
        Assert.All(level.WeaponSpawnPoints, a => Assert.All(level.WeaponSpawnPoints.Where(b => b != a),
            b => Assert.True((a.transform.position - b.transform.position).sqrMagnitude > level.MinRadiusBetweenWeapons)));
        Assert.Equal("70", game.ScoreText.text);
        Assert.Equal("0", game.KillCounterText.text);
        Assert.Equal(3, game.LiveIcons.Count(icon => icon.activeSelf));
        Assert.Equal(6, game.playerWeapons.currentWeaponId);
        Assert.True(game.playerWeapons.weapons[6].gameObject.activeSelf);
        Assert.False(game.PickUpItemsButton.activeSelf);
    }
}
