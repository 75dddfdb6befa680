// Does Unity's part, for the example and the tests: builds the Game and Menu scenes in code, as
// Unity would load them from the scene files, and delivers what physics and animation events deliver.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BraroLia.LANRIDORShop.ItemsShop;
using BraroLia.LANRIDORShop.SkillsShop;
using BraroLia.Localization;
using GBNHelpers;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

public static class Scenes
{
    /// <summary>
    /// Fists is the id ChangeWeaponToZERO switches to. Charges is both the starting bulletsInMag
    /// and the magazine size of every other weapon.
    /// </summary>
    public const int Fists = 20, Charges = 5;
    // Weapon ids 0..33; the ones that spawn as pickups are melee: Katana, Bottle, Golf club, Rapier, Axe, Gikata.
    public static readonly int[] Spawnable = { 6, 10, 16, 27, 29, 33 };
    /// <summary>
    /// WeaponCount sizes every per-id array; with WallsLayer 8, the wall mask below is 1 &lt;&lt; 8
    /// = 256.
    /// </summary>
    const int WeaponCount = 34, WallsLayer = 8;

    /// <summary>
    /// Builds the Game scene's objects and wires their fields without running any script; Awake,
    /// Start and Update come with the next Host.Frame. Prefabs are marked as assets, so frames and
    /// finds skip them and only their instantiated copies take part.
    /// </summary>
    public static GameController BuildGame()
    {
        GameObject thrown = Asset("Thrown weapon");
        GameObject player = Holder("Player", "Player", thrown, false);
        player.AddComponent<PlayerController>();
        player.AddComponent<Player>();
        player.AddComponent<FirstPersonController>();
        GameObject bot = Holder("Bot", "bot", thrown, true);
        // The bot is marked as an asset only after it is built, so it serves as LevelController's
        // prefab and only copies of it play.
        bot.isAsset = true;
        bot.AddComponent<BotController>();

        // The pickup prefab holds one child model per weapon id. canSpawn is true only for the ids
        // in Spawnable, six of the 34.
        GameObject pickup = Asset("Weapon point");
        pickup.AddComponent<BoxCollider>();
        PickUpWeapon pickUpWeapon = pickup.AddComponent<PickUpWeapon>();
        pickUpWeapon.WeaponModels = new GameObject[WeaponCount];
        pickUpWeapon.canRotate = new bool[WeaponCount];
        pickUpWeapon.canSpawn = new bool[WeaponCount];
        for (int id = 0; id < WeaponCount; id++)
        {
            pickUpWeapon.WeaponModels[id] = Make("Model " + id, pickup.transform);
            pickUpWeapon.canRotate[id] = true;
            pickUpWeapon.canSpawn[id] = Spawnable.Contains(id);
        }

        // Two rooms with a wall between them; spawn points on both sides.
        GameObject map = Make("Level");
        // The wall's box spans x -0.5..0.5, y 0..4 and z -20..20. A segment between x -10 and x
        // 10, with y from 0 to 4 and z within ±20, therefore crosses it in Physics.Linecast.
        GameObject wall = Make("Wall", map.transform, new Vector3(0, 2, 0));
        wall.layer = WallsLayer;
        wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 40);
        LevelController.LevelInfo info = new LevelController.LevelInfo { levelPrefab = map, weaponsCanSpawnHere = new List<GameObject>(), botsSpawnPoints = new List<GameObject>() };
        foreach (int x in new[] { -10, 10 })
        {
            // On each side (x = -10 and 10), bot points sit at z -12, -6, 0, 6 and 12. Weapon
            // places sit at x/2 (-5 or 5) and z -9, -3, 3 and 9. That makes 10 bot points and 8
            // weapon places in all.
            for (int z = -12; z <= 12; z += 6) info.botsSpawnPoints.Add(Make("Bot point", map.transform, new Vector3(x, 0, z)));
            for (int z = -9; z <= 9; z += 6) info.weaponsCanSpawnHere.Add(Make("Weapon place", map.transform, new Vector3(x / 2, 0, z)));
        }

        LevelController level = Make("LevelController").AddComponent<LevelController>();
        level.player = player;
        level.levelInfos = new[] { info };
        level.WeaponSpawnPrefab = pickup;
        level.WeaponSpawnPoints = new List<GameObject>();
        level.MinRadiusBetweenWeapons = 4;
        level.BotPrefab = bot;
        level.Bots = new List<GameObject>();
        level.MinRadiusToBot = 100;
        // Only the wall's layer is in this mask; every other object stays on layer 0, which is
        // outside it.
        level.WallsOnly = 1 << WallsLayer;

        GameObject hud = Make("HUD");
        GameController game = Make("GameController").AddComponent<GameController>();
        game.player = player.transform;
        game.playerController = player.GetComponent<PlayerController>();
        game.playerWeapons = player.GetComponent<WeaponController>();
        game.levelController = level;
        game.ScoreText = Make("Score", hud.transform).AddComponent<Text>();
        game.KillCounterText = Make("Kills", hud.transform).AddComponent<Text>();
        game.LiveIcons = Enumerable.Range(1, 3).Select(i => Make("Life " + i, hud.transform)).ToArray();
        // GameController and LevelController share one object per screen, so whichever of them
        // shows it shows the same screen.
        game.ScreenWin = level.WinScreen = Make("Win screen", hud.transform, active: false);
        game.ScreenLose = level.LoseScreen = Make("Lose screen", hud.transform, active: false);
        game.ScreenSuperReward = Make("Super reward panel", hud.transform, active: false);
        game.ShowTheseButtonsAfterTime = new[] { Make("Replay button", hud.transform, active: false), Make("Menu button", hud.transform, active: false) };
        game.PickUpItemsButton = Make("Pick Up button", hud.transform);
        game.joystick = Make("Joystick", hud.transform).AddComponent<Joystick>();
        game.BloodPrefab = Asset("Blood");
        // BonusMoneyForKillVisualize.instance finds this object by searching, so it must stay
        // active under an active HUD. The Text is the one AddScore writes to.
        GameObject bonus = Make("Bonus money", hud.transform);
        bonus.AddComponent<Text>();
        bonus.AddComponent<BonusMoneyForKillVisualize>();
        Make("Pause button", hud.transform).AddComponent<PauseAds>();
        Make("sndDie").AddComponent<AudioSource>();
        return game;
    }

    /// <summary>
    /// Builds the Menu scene: the slot prefabs as assets with their labels and buttons, and the two
    /// shops. On the next Host.Frame, each shop's Start reads its balance files and makes the
    /// slots.
    /// </summary>
    public static void BuildMenu()
    {
        LANRIDORItemSlot itemSlot = Asset("Item slot").AddComponent<LANRIDORItemSlot>();
        itemSlot.titleText = Label("Title", itemSlot);
        itemSlot.costText = Label("Cost", itemSlot);
        itemSlot.descriptionText = Label("Description", itemSlot);
        itemSlot.buttonBuyItem = Make("Buy", itemSlot.transform);
        itemSlot.buttonSelectItem = Make("Select", itemSlot.transform);
        LANRIDORItemsShop items = Make("Items shop").AddComponent<LANRIDORItemsShop>();
        items.itemsBalance = Resource("items.xml");
        items.slotPrefab = itemSlot;
        items.slotsParent = items.transform;

        LANRIDORCharacterSlot characterSlot = Asset("Character slot").AddComponent<LANRIDORCharacterSlot>();
        characterSlot.titleText = Label("Title", characterSlot);
        characterSlot.costText = Label("Cost", characterSlot);
        characterSlot.buttonBuyItem = Make("Buy", characterSlot.transform);
        LANRIDORSkillsShop characters = Make("Characters shop").AddComponent<LANRIDORSkillsShop>();
        characters.skillsBalance = Resource("skills.csv");
        characters.charactersBalance = Resource("characters.csv");
        characters.slotPrefab = characterSlot;
        characters.slotsParent = characters.transform;
    }

    /// <summary>What physics delivers when two enabled colliders of active objects meet: OnTriggerEnter on both.</summary>
    public static void Touch(GameObject a, GameObject b, string message = "OnTriggerEnter")
    {
        // Both sides must pass Solid; if either fails, neither of them gets the message.
        if (!Solid(a) || !Solid(b)) return;
        // Each side receives the other's first Collider, and every one of its components that has
        // a method of that name is called.
        a.SendMessage(message, b.GetComponent<Collider>());
        b.SendMessage(message, a.GetComponent<Collider>());
    }

    /// <summary>One swing of the held weapon: the animation's two events around a contact.</summary>
    public static void Swing(GameObject holder, GameObject target)
    {
        WeaponController wc = holder.GetComponent<WeaponController>();
        // Uses the current weapon's object. After ChangeWeaponTo, only that object is active,
        // which Touch requires.
        GameObject weapon = wc.weapons[wc.currentWeaponId].gameObject;
        // Holder creates the blade collider disabled, so Touch delivers the hit only if
        // ActivateTrigger has enabled it by then.
        weapon.SendMessage("ActivateTrigger");
        Touch(weapon, target);
        weapon.SendMessage("DeactivateTrigger");
    }

    static bool Solid(GameObject go)
    {
        // Both objects must carry a Collider; a destroyed object compares equal to null here and
        // fails.
        return go != null && go.activeInHierarchy && go.GetComponent<Collider>().enabled;
    }

    public static string Shown(LANRIDORTextLocalizator label)
    {
        return label.GetComponent<Text>().text;
    }

    // A player or a bot with one weapon object per id; each swing spends a charge, the fists never run out.
    static GameObject Holder(string name, string tag, GameObject thrown, bool isBot)
    {
        GameObject holder = Make(name);
        holder.tag = tag;
        holder.AddComponent<BoxCollider>();
        WeaponController wc = holder.AddComponent<WeaponController>();
        wc.isBot = isBot;
        wc.weapons = new Weapon[WeaponCount];
        for (int id = 0; id < WeaponCount; id++)
        {
            GameObject go = Make("Weapon " + id, holder.transform, active: false);
            Weapon weapon = wc.weapons[id] = go.AddComponent<Weapon>();
            // Fists start with int.MaxValue charges and every other weapon with Charges (5), as
            // both the count left and the magazine size.
            weapon.bulletsMagSize = weapon.bulletsInMag = id == Fists ? int.MaxValue : Charges;
            // Points at itself; when the holder is instantiated, Remap redirects the copy's field
            // to the copied weapon.
            weapon.SameButThrowable = weapon;
            weapon.bulletPrefab = thrown;
            weapon.wp = wc;
            BoxCollider blade = go.AddComponent<BoxCollider>();
            // Starts disabled, so Solid refuses any touch until the blade is enabled.
            blade.enabled = false;
            MeleeWeaponTrigger trigger = go.AddComponent<MeleeWeaponTrigger>();
            trigger.isBot = isBot;
            trigger.coll = new Collider[] { blade };
            trigger.MWT = new MeleeWeaponTrigger[0];
            trigger.weapon = weapon;
            // Fists deal 0 damage; every other id deals 500.
            trigger.Damage = id == Fists ? 0 : 500;
        }
        return holder;
    }

    static LANRIDORTextLocalizator Label(string name, Component slot)
    {
        // The Text is added before the localizator, whose Refresh writes to it.
        GameObject go = Make(name, slot.transform);
        go.AddComponent<Text>();
        return go.AddComponent<LANRIDORTextLocalizator>();
    }

    public static TextAsset Resource(string file)
    {
        // Reads the file at call time from a Resources folder under the program's base directory;
        // a missing file makes File.ReadAllText throw.
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", file)));
    }

    static GameObject Asset(string name)
    {
        GameObject go = Make(name);
        go.isAsset = true;
        return go;
    }

    static GameObject Make(string name, Transform parent = null, Vector3 position = default, bool active = true)
    {
        // The parent is set before the position, so the position counts as a world position and is
        // stored as the offset from the parent.
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = position;
        go.SetActive(active);
        return go;
    }
}
