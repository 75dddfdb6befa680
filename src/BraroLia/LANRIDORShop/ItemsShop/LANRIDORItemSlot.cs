/*
 * A shop row for one item. SetItemBalance fills the localized texts and reads ownership from
 * PlayerPrefs. BuyItem deducts money and records ownership, and SelectItem stores the chosen item
 * name and asks the scene's items shop to refresh. Button visibility comes from the bought flag
 * and the stored selected name, so SetItemBalance must run before the other methods, which read
 * item.
 */
using UnityEngine;
using BraroLia.Localization;

namespace BraroLia.LANRIDORShop.ItemsShop {
    public class LANRIDORItemSlot : MonoBehaviour {
        public LANRIDORTextLocalizator titleText;
        public LANRIDORTextLocalizator costText;
        public LANRIDORTextLocalizator descriptionText;
        public GameObject buttonBuyItem;
        public GameObject buttonSelectItem;
        private ItemBalance item;
        private bool isBought;

        public void ActivateButtons() {
            buttonBuyItem.SetActive(!isBought);
            // The select button is hidden only when this item's name equals the stored selection.
            buttonSelectItem.SetActive(PlayerPrefs.GetString("selectedItem") != item.name);
        }

        public void SetItemBalance(ItemBalance itemBalance) {
            item = itemBalance;
            titleText.TextKey = item.name;
            costText.TextKey = item.varItemCost;
            // A melee flag of 1 gives the key "MELEE". Any other value gives "DISTANCE+" followed
            // by varItemDistance.
            descriptionText.TextKey = item.melee == 1 ? "MELEE" : "DISTANCE+" + item.varItemDistance;
            // GetInt returns 0 for a missing key, so the item counts as owned only once a nonzero
            // value has been stored.
            isBought = PlayerPrefs.GetInt(item.varHasItem) != 0;
            ActivateButtons();
        }

        public void BuyItem() {
            if (!isBought) {
                int money = LANRIDORVariables.Instance.GetInt("%MONEY%");
                // For example, with 100 money, a cost of 100 buys the item and leaves 0. A cost of
                // 101 raises NO_MONEY and changes nothing.
                if (money >= item.cost) {
                    LANRIDORVariables.Instance.SaveVariable("%MONEY%", money - item.cost);
                    PlayerPrefs.SetInt(item.varHasItem, 1);
                    // The local flag is set right after persisting so ActivateButtons can hide the
                    // buy button without rereading PlayerPrefs.
                    isBought = true;
                    ActivateButtons();
                    GBNHZshow.Instance.Show("buyitem");
                } else {
                    LANRIDOREventManager.TriggerEvent(LANRIDOREvent.NO_MONEY);
                }
            }
        }

        public void SelectItem() {
            PlayerPrefs.SetString("selectedItem", item.name);
            // Needs a LANRIDORItemsShop in the scene, since FindObjectOfType returns null
            // otherwise.
            GameObject.FindObjectOfType<LANRIDORItemsShop>().ChangeSelectedWeapon();
        }
    }
} 
