/*
 * Checks the start of a round and the handling of weapon pickups. The first test reads what
 * StartRound builds from saved money, difficulty and selected item. The others touch pickups with
 * the player or a bot through Scenes.Touch, then follow the WeaponController and the
 * LevelController pickup list as weapons are taken, swapped, dropped and respawned.
 */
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
        // Each bot must have a wall between it and the player, and the player must stand on a bot
        // spawn point.
        Assert.All(level.Bots, bot => Assert.True(Physics.Linecast(bot.transform.position + Vector3.up, game.player.position, level.WallsOnly)));
        Assert.Contains(level.BotSpawnPoints, point => (point.transform.position - game.player.position).sqrMagnitude == 0);
        Assert.Equal(5, level.WeaponSpawnPoints.Count);
        // The squared distance between every two pickups must exceed MinRadiusBetweenWeapons.
        Assert.All(level.WeaponSpawnPoints, a => Assert.All(level.WeaponSpawnPoints.Where(b => b != a),
            b => Assert.True((a.transform.position - b.transform.position).sqrMagnitude > level.MinRadiusBetweenWeapons)));
        // Saved money of 70.9 shows as "70", dropping the fraction rather than rounding to 71.
        Assert.Equal("70", game.ScoreText.text);
        Assert.Equal("0", game.KillCounterText.text);
        Assert.Equal(3, game.LiveIcons.Count(icon => icon.activeSelf));
        Assert.Equal(6, game.playerWeapons.currentWeaponId);
        Assert.True(game.playerWeapons.weapons[6].gameObject.activeSelf);
        Assert.False(game.PickUpItemsButton.activeSelf);

        int pickups = level.WeaponSpawnPoints.Count;
        // Twenty more attempts need only add at least one pickup, not twenty.
        for (int i = 0; i < 20; i++) level.SpawnWeaponAtRandomPoint();
        Assert.True(level.WeaponSpawnPoints.Count > pickups);
    }

    [Fact]
    public void PickUpSwapsWeaponsAndTheDroppedOneKeepsItsAmmo()
    {
        GameController game = StartRound();
        LevelController level = LevelController.instance;
        GameObject player = game.player.gameObject;
        WeaponController wc = game.playerWeapons;
        PickUpWeapon first = level.WeaponSpawnPoints[0].GetComponent<PickUpWeapon>();
        Frames(0.1f);
        // After 0.1 s exactly one model is visible, the one at WeaponId, and the pickup has turned
        // away from the identity rotation.
        Assert.Equal(new[] { first.WeaponModels[first.WeaponId] }, first.WeaponModels.Where(model => model.activeSelf));
        Assert.True(first.transform.rotation.w < 0.999f);

        // Entering shows the pick-up button and leaving hides it, so the player re-enters before
        // pressing it.
        Scenes.Touch(first.gameObject, player);
        Assert.True(game.PickUpItemsButton.activeSelf);
        Scenes.Touch(first.gameObject, player, "OnTriggerExit");
        Assert.False(game.PickUpItemsButton.activeSelf);
        Scenes.Touch(first.gameObject, player);
        game.BTN_PickUp();
        int firstId = first.WeaponId;
        Assert.Equal(firstId, wc.currentWeaponId);
        Assert.Equal(Scenes.Charges, wc.weapons[firstId].bulletsInMag);
        Assert.True(first == null);
        Assert.False(game.PickUpItemsButton.activeSelf);
        // Taking a fresh pickup, which gives full Scenes.Charges, drops the list from 5 to 4 until
        // the next frame refills it.
        Assert.Equal(4, level.WeaponSpawnPoints.Count);
        Host.Frame();
        Assert.True(level.WeaponSpawnPoints.Count >= 5);

        // With 2 charges left, swapping drops the held weapon as the last pickup at the player's
        // position, not fully loaded and keeping 2.
        wc.weapons[firstId].bulletsInMag = 2;
        Scenes.Touch(level.WeaponSpawnPoints[0], player);
        game.BTN_PickUp();
        PickUpWeapon dropped = level.WeaponSpawnPoints.Last().GetComponent<PickUpWeapon>();
        Assert.Equal(firstId, dropped.WeaponId);
        Assert.False(dropped.FullyLoaded);
        Assert.Equal(2, dropped.Ammo);
        Assert.Equal(0, (dropped.transform.position - game.player.position).sqrMagnitude);

        // Picking it back up restores those 2 charges instead of a full load.
        Scenes.Touch(dropped.gameObject, player);
        game.BTN_PickUp();
        Assert.Equal(firstId, wc.currentWeaponId);
        Assert.Equal(2, wc.weapons[firstId].bulletsInMag);
    }

    [Fact]
    public void OnlyAnUnarmedBotTakesAPickup()
    {
        GameController game = StartRound();
        LevelController level = LevelController.instance;
        GameObject bot = level.Bots[0];
        WeaponController wc = bot.GetComponent<WeaponController>();
        wc.ChangeWeaponToZERO();
        GameObject point = level.WeaponSpawnPoints[0];
        int id = point.GetComponent<PickUpWeapon>().WeaponId;
        // The player touches first, so the button is showing before the bot takes the pickup and
        // hides it.
        Scenes.Touch(point, game.player.gameObject);

        Scenes.Touch(point, bot);
        Assert.Equal(id, wc.currentWeaponId);
        Assert.False(wc.isUnarmed);
        Assert.Equal(Scenes.Charges, wc.weapons[id].bulletsInMag);
        Assert.Equal(id, bot.GetComponent<BotController>().weaponId);
        // Once armed, the bot runs to the player, and the pickup is destroyed and removed from the
        // list.
        Assert.Equal(BotController.BotState.RunToPlayer, bot.GetComponent<BotController>().state);
        Assert.True(point == null);
        Assert.DoesNotContain(point, level.WeaponSpawnPoints);
        Assert.False(game.PickUpItemsButton.activeSelf);

        GameObject next = level.WeaponSpawnPoints[0];
        // An armed bot leaves a second pickup where it is.
        Scenes.Touch(next, bot);
        Assert.Equal(id, wc.currentWeaponId);
        Assert.True(next != null);
    }
}
