/*
 * Builds the items shop on Start. If the shared LANRIDORShopBalance has no items yet, it parses
 * the XML balance into it. For each item it then publishes the cost and distance as text variables
 * and instantiates a slot under slotsParent. It keeps those slots so ChangeSelectedWeapon can
 * refresh all of their buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BraroLia.Localization;

namespace BraroLia.LANRIDORShop.ItemsShop {
    /// <summary>
    /// Loads the items balance when it is not loaded yet and makes one slot per item.
    /// </summary>
    public class LANRIDORItemsShop : MonoBehaviour {
        public TextAsset itemsBalance;
        public LANRIDORItemSlot slotPrefab;
        public Transform slotsParent;
        private readonly List<LANRIDORItemSlot> slots = new List<LANRIDORItemSlot>();

        private void Start() {
            LANRIDORShopBalance balance = LANRIDORShopBalance.Instance;
            // Parsing only when items is null lets a later Start reuse the items already held by
            // LANRIDORShopBalance.Instance; the XML root must be named items and each child item.
            if (balance.items == null) {
                XmlSerializer serializer = new XmlSerializer(typeof(ItemBalanceSerialized[]), new XmlRootAttribute("items"));
                balance.InitItemsBalance((ItemBalanceSerialized[])serializer.Deserialize(new StringReader(itemsBalance.text)));
            }
            foreach (ItemBalance item in balance.items) {
                // Each SetVariable raises UPDATE_GUI, which makes every registered
                // LANRIDORTextLocalizator redraw its text.
                LANRIDORVariables.Instance.SetVariable(item.varItemCost, item.cost);
                LANRIDORVariables.Instance.SetVariable(item.varItemDistance, item.distance);
                LANRIDORItemSlot slot = Instantiate(slotPrefab);
                slot.transform.SetParent(slotsParent);
                slot.SetItemBalance(item);
                slots.Add(slot);
            }
        }

        /// <summary>
        /// Refreshes every slot's buttons after a selection.
        /// </summary>
        public void ChangeSelectedWeapon() {
            foreach (LANRIDORItemSlot slot in slots) {
                slot.ActivateButtons();
            }
        }
    }
}
