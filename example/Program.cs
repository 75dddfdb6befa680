// The example: does Unity's part for a round and a visit to the shops, printing what changes.
using Console = System.Console;
using System.Collections.Generic;
using System.Linq;
using BraroLia;
using BraroLia.LANRIDORShop.ItemsShop;
using BraroLia.LANRIDORShop.SkillsShop;
using BraroLia.Localization;
using GBNHelpers;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Display names by weapon id for the printed lines; Held and the pickup line look ids up here,
    /// so an id missing from the table throws KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<int, string> Names = new Dictionary<int, string>
    {
        { 10, "Bottle" }, { 16, "Golf club" }, { 29, "Axe" }, { 6, "Katana" }, { 0, "Pistol" }, { 27, "Rapier" },
        { 23, "Crossbow" }, { 31, "AK-47" }, { 2, "Shotgun" }, { 4, "Disk Thrower" }, { 33, "Gikata" }, { Scenes.Fists, "fists" },
    };

    public static void Main()
    {
        // A fixed seed makes UnityEngine.Random give the same sequence on each run, so whatever
        // the round draws from it repeats.
        Random.InitState(2);
        // A saved game: third level reached, nothing bought yet.
        PlayerPrefs.SetInt("difficulty", 2);

        GameController game = Scenes.BuildGame();
        // BuildGame only creates objects and sets fields. This frame calls Awake on every live
        // MonoBehaviour, then Start, then Update, so the values printed next are the ones those
        // methods set up.
        Host.Frame();
        LevelController level = LevelController.instance;
        GameObject player = game.player.gameObject;
        // Placeholder {8} is the last argument: the number of bots whose WeaponController is not
        // unarmed.
        Console.WriteLine("Round started: {0} bots ({8} armed), {1} pickups, player at {2} (a bot spawn point), score {3}, kills {4}, lives shown {5}, holding {6}, {7}",
            level.Bots.Count, level.WeaponSpawnPoints.Count, game.player.position, game.ScoreText.text, game.KillCounterText.text,
            game.LiveIcons.Count(icon => icon.activeSelf), Held(game.playerWeapons), PickUp(game),
            level.Bots.Count(bot => !bot.GetComponent<WeaponController>().isUnarmed));

        GameObject point = level.WeaponSpawnPoints[0];
        // Touch delivers OnTriggerEnter to both objects, and only when both are active with
        // enabled colliders.
        Scenes.Touch(point, player);
        Console.WriteLine("Walked into a pickup of {0}: {1}", Names[point.GetComponent<PickUpWeapon>().WeaponId], PickUp(game));
        // The frame after the press lets anything left to Update run before the next line is
        // printed.
        game.BTN_PickUp();
        Host.Frame();
        Console.WriteLine("Pressed Pick Up: holding {0}, {1} pickups, {2}", Held(game.playerWeapons), level.WeaponSpawnPoints.Count, PickUp(game));

        // Each pass swings at whichever bot is first in level.Bots. The loop stops only once
        // ScreenWin is active, the same object Scenes gave LevelController as WinScreen.
        while (!game.ScreenWin.activeSelf)
        {
            Scenes.Swing(player, level.Bots[0]);
            Host.Frame();
            Console.WriteLine("Swing: {0} bots left, score {1}, kills {2}, shown \"{3}\", holding {4}",
                level.Bots.Count, game.ScoreText.text, game.KillCounterText.text,
                BonusMoneyForKillVisualize.instance.GetComponent<UnityEngine.UI.Text>().text, Held(game.playerWeapons));
            // Checked after every swing, printing Time.timeScale before and after
            // CloseSuperRewardPanel.
            if (game.ScreenSuperReward.activeSelf)
            {
                Console.WriteLine("Super reward panel open, time scale {0}", Time.timeScale);
                game.CloseSuperRewardPanel();
                Console.WriteLine("Closed it: time scale {0}", Time.timeScale);
            }
        }
        Console.WriteLine("Win screen shown: money saved {0}, difficulty now {1}", PlayerPrefs.GetFloat("%MONEY%"), PlayerPrefs.GetInt("difficulty"));

        // BuildMenu adds the shop objects; the frame after it runs their Start, which makes the
        // slots found below.
        game.LoadMenu(true);
        Scenes.BuildMenu();
        Host.Frame();
        // These lines can appear only for events raised after this point, that is, during the buys
        // below.
        LANRIDOREventManager.AddEventListener(LANRIDOREvent.NO_MONEY, () => Console.WriteLine("  NO_MONEY raised"));
        LANRIDOREventManager.AddEventListener(LANRIDOREvent.BUY, () => Console.WriteLine("  BUY raised"));
        Console.WriteLine("Menu, money {0}. Items:", Money());
        // Only instantiated slots are found: the slot prefabs are marked as assets, which keeps
        // them out of the live objects searched.
        LANRIDORItemSlot[] items = UnityEngine.Object.FindObjectsOfType<LANRIDORItemSlot>();
        foreach (LANRIDORItemSlot slot in items) Console.WriteLine("  " + Slot(slot));
        // Matched by the Text the slot's localizator filled in; First throws
        // InvalidOperationException if no slot shows that title.
        LANRIDORItemSlot expensive = items.First(slot => Scenes.Shown(slot.titleText) == "Katana");
        LANRIDORItemSlot cheap = items.First(slot => Scenes.Shown(slot.titleText) == "Golf club");
        Console.WriteLine("Buy Katana:");
        expensive.BuyItem();
        Console.WriteLine("  money {0}; {1}", Money(), Slot(expensive));
        cheap.BuyItem();
        Console.WriteLine("Bought Golf club: money {0}; {1}", Money(), Slot(cheap));
        cheap.SelectItem();
        Console.WriteLine("Selected it; slots with Select shown: {0}", items.Count(slot => slot.buttonSelectItem.activeSelf));

        Console.WriteLine("Characters:");
        LANRIDORCharacterSlot[] characters = UnityEngine.Object.FindObjectsOfType<LANRIDORCharacterSlot>();
        foreach (LANRIDORCharacterSlot slot in characters) Console.WriteLine("  " + Slot(slot));
        Console.WriteLine("Buy {0}:", Scenes.Shown(characters[0].titleText));
        characters[0].BuyCharacter();
        Console.WriteLine("  money {0}; {1}", Money(), Slot(characters[0]));

        // LoadScene destroys every object in the scene, but PlayerPrefs keep their values, so the
        // rebuilt round starts from what the last one saved.
        SceneManager.LoadScene("Game");
        game = Scenes.BuildGame();
        Host.Frame();
        Console.WriteLine("Next round: {0} bots, holding {1}", LevelController.instance.Bots.Count, Held(game.playerWeapons));
    }

    static string Held(WeaponController wc)
    {
        return wc.isUnarmed ? "nothing (fists)" : Names[wc.currentWeaponId] + " (" + wc.weapons[wc.currentWeaponId].bulletsInMag + " charges)";
    }

    static string PickUp(GameController game)
    {
        return "Pick Up button " + (game.PickUpItemsButton.activeSelf ? "shown" : "hidden");
    }

    static int Money()
    {
        // GetInt prefers a value set during this run; otherwise it reads the float saved in
        // PlayerPrefs, truncated to int.
        return LANRIDORVariables.Instance.GetInt("%MONEY%");
    }

    static string Slot(LANRIDORItemSlot slot)
    {
        // The last cell reads "Buy Select" when both buttons are shown, "Buy " or "Select" when
        // only one is, and is empty when neither is.
        return string.Join(" | ", Scenes.Shown(slot.titleText), Scenes.Shown(slot.costText), Scenes.Shown(slot.descriptionText),
            (slot.buttonBuyItem.activeSelf ? "Buy " : "") + (slot.buttonSelectItem.activeSelf ? "Select" : ""));
    }

    static string Slot(LANRIDORCharacterSlot slot)
    {
        return string.Join(" | ", Scenes.Shown(slot.titleText), Scenes.Shown(slot.costText), slot.isBought ? "owned" : "Buy");
    }
}
