/*
 * Tests the shop menu's item and character purchases, carrying a selected item into the game
 * scene, skill balance tables loaded from CSV, and the event hub. The three purchase tests seed
 * money through OpenMenu and count NO_MONEY and BUY events. They then call buy or select on slots
 * found by their shown title. Assertions check the balance in both the variables store and
 * PlayerPrefs, the per-name ownership preference, and button visibility.
 */
using System;
using System.Linq;
using BraroLia;
using BraroLia.LANRIDORShop;
using BraroLia.LANRIDORShop.ItemsShop;
using BraroLia.LANRIDORShop.SkillsShop;
using BraroLia.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopTests : SceneTest
{
    /// <summary>
    /// Incremented only by the listeners OpenMenu registers; xUnit builds a new instance per test,
    /// so both start at zero in each test.
    /// </summary>
    int noMoney, buy;

    /// <summary>
    /// The money preference is written before the menu is built so the scene starts from that
    /// balance; listeners are added only after one frame has run.
    /// </summary>
    void OpenMenu(float money)
    {
        PlayerPrefs.SetFloat("%MONEY%", money);
        Scenes.BuildMenu();
        Host.Frame();
        LANRIDOREventManager.AddEventListener(LANRIDOREvent.NO_MONEY, () => noMoney++);
        LANRIDOREventManager.AddEventListener(LANRIDOREvent.BUY, () => buy++);
    }

    /// <summary>
    /// Single throws when no slot or more than one slot shows the title, so a missing or duplicated
    /// title fails the test rather than picking a slot.
    /// </summary>
    static T Slot<T>(string title, Func<T, LANRIDORTextLocalizator> label) where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Single(slot => Scenes.Shown(label(slot)) == title);
    }

    /// <summary>
    /// Reads the runtime variables store, which the purchase tests check separately from the
    /// PlayerPrefs copy.
    /// </summary>
    static int Money()
    {
        return LANRIDORVariables.Instance.GetInt("%MONEY%");
    }

    [Fact]
    public void BoughtAndSelectedItemStartsTheNextRound()
    {
        OpenMenu(100);
        LANRIDORItemSlot[] slots = UnityEngine.Object.FindObjectsOfType<LANRIDORItemSlot>();
        Assert.Equal(11, slots.Length);
        LANRIDORItemSlot pistol = Slot<LANRIDORItemSlot>("Pistol", slot => slot.titleText);
        Assert.Equal("250", Scenes.Shown(pistol.costText));
        Assert.Equal("DISTANCE+20", Scenes.Shown(pistol.descriptionText));

        LANRIDORItemSlot club = Slot<LANRIDORItemSlot>("Golf club", slot => slot.titleText);
        Assert.Equal("MELEE", Scenes.Shown(club.descriptionText));
        // Starting from 100, the purchase leaves 20, so the club costs 80 in this menu.
        club.BuyItem();
        Assert.Equal(20, Money());
        Assert.Equal(20, PlayerPrefs.GetFloat("%MONEY%"));
        Assert.Equal(1, PlayerPrefs.GetInt("hasItem_Golf club"));
        Assert.False(club.buttonBuyItem.activeSelf);
        Assert.Equal(new[] { "buyitem" }, GBNHZshow.Instance.shown);

        club.SelectItem();
        // Of all 11 slots, only the selected club has its select button hidden.
        Assert.Equal(new[] { club }, slots.Where(slot => !slot.buttonSelectItem.activeSelf));

        SceneManager.LoadScene("Game");
        // The round's score starts at the 20 left after the purchase.
        GameController game = StartRound();
        Assert.Equal(16, game.playerWeapons.currentWeaponId);
        Assert.Equal(20, game.Score);
    }

    [Fact]
    public void ItemNeedsTheMoneyAndIsBoughtOnce()
    {
        OpenMenu(100);
        LANRIDORItemSlot katana = Slot<LANRIDORItemSlot>("Katana", slot => slot.titleText);
        // With only 100 available, this purchase fails: NO_MONEY fires once, and money, the buy
        // button and the ownership flag stay unchanged.
        katana.BuyItem();
        Assert.Equal(1, noMoney);
        Assert.Equal(100, Money());
        Assert.True(katana.buttonBuyItem.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("hasItem_Katana"));

        LANRIDORItemSlot bottle = Slot<LANRIDORItemSlot>("Bottle", slot => slot.titleText);
        // The second call charges nothing: 100 − 50 = 50 after both calls, and only one entry is
        // shown.
        bottle.BuyItem();
        bottle.BuyItem();
        Assert.Equal(50, Money());
        Assert.Single(GBNHZshow.Instance.shown);
    }

    [Fact]
    public void CharacterIsBoughtWhenTheMoneyCoversIt()
    {
        OpenMenu(100);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<LANRIDORCharacterSlot>().Length);
        LANRIDORCharacterSlot ninja = Slot<LANRIDORCharacterSlot>("Ninja", slot => slot.titleText);
        Assert.Equal("60", Scenes.Shown(ninja.costText));
        // 100 − 60 = 40 remains, and BUY fires once with no NO_MONEY.
        ninja.BuyCharacter();
        Assert.Equal((1, 0), (buy, noMoney));
        Assert.Equal(40, Money());
        Assert.True(ninja.isBought);
        Assert.Equal(1, PlayerPrefs.GetInt("hasCharacter_Ninja"));
        Assert.False(ninja.buttonBuyItem.activeSelf);

        LANRIDORCharacterSlot samurai = Slot<LANRIDORCharacterSlot>("Samurai", slot => slot.titleText);
        // The remaining 40 does not cover Samurai, so only NO_MONEY fires and the balance stays at
        // 40.
        samurai.BuyCharacter();
        Assert.Equal((1, 1), (buy, noMoney));
        Assert.Equal(40, Money());
        Assert.False(samurai.isBought);
    }

    [Fact]
    public void SkillValuesAndCostsByLevel()
    {
        LANRIDORShopBalance balance = LANRIDORShopBalance.Instance;
        balance.InitSkillsBalnce(new SheetTable<int>(Scenes.Resource("skills.csv").text));
        balance.InitCharactersBalnce(new SheetTable<int>(Scenes.Resource("characters.csv").text));
        Assert.True(balance.IsInited);
        Assert.Equal(new[] { "Ninja", "Samurai", "Viking" }, balance.characters.Select(character => character.name));

        // Health rises by 20 per level from 100; a level past the table, or an unknown skill such
        // as Luck, yields 0 for both value and cost.
        Assert.Equal(100, balance.GetSkillValue("Health", 0));
        Assert.Equal(140, balance.GetSkillValue("Health", 2));
        Assert.Equal(160, balance.GetSkillValue("Health", 3));
        Assert.Equal(0, balance.GetSkillValue("Health", 4));
        Assert.Equal(7, balance.GetSkillValue("Speed", 2));
        Assert.Equal(0, balance.GetSkillValue("Speed", 3));
        Assert.Equal(120, balance.GetSkillCost("Health", 0));
        Assert.Equal(160, balance.GetSkillCost("Health", 2));
        Assert.Equal(0, balance.GetSkillCost("Health", 3));
        Assert.Equal(0, balance.GetSkillValue("Luck", 1));
        Assert.Equal(0, balance.GetSkillCost("Luck", 0));
    }

    [Fact]
    public void EventHubCallsListenersUntilRemoved()
    {
        int calls = 0;
        UnityEngine.Events.UnityAction listener = () => calls++;
        LANRIDOREventManager.AddEventListener("test", listener);
        LANRIDOREventManager.TriggerEvent("test");
        // Triggering a name with no listeners neither throws nor calls anything.
        LANRIDOREventManager.TriggerEvent("nobody listens");
        Assert.Equal(1, calls);
        // Removal uses the same delegate instance that was added, after which triggering no longer
        // calls it.
        LANRIDOREventManager.RemoveEventListener("test", listener);
        LANRIDOREventManager.TriggerEvent("test");
        Assert.Equal(1, calls);
    }
}
