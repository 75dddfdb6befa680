/*
 * On Start, loads the skills and characters CSV sheets into the shared LANRIDORShopBalance, but
 * only when it is not yet inited. It then instantiates one slot per character under slotsParent,
 * gives it that character's balance and calls Show. The slots are not kept, unlike the items
 * shop's.
 */
using UnityEngine;

namespace BraroLia.LANRIDORShop.SkillsShop {
    /// <summary>
    /// Loads the skills and characters sheets unless the balance is inited, and makes one slot
    /// per character.
    /// </summary>
    public class LANRIDORSkillsShop : MonoBehaviour {
        public TextAsset skillsBalance;
        public TextAsset charactersBalance;
        public LANRIDORCharacterSlot slotPrefab;
        public Transform slotsParent;

        private void Start() {
            LANRIDORShopBalance balance = LANRIDORShopBalance.Instance;
            if (!balance.IsInited) {
                balance.InitSkillsBalnce(new SheetTable<int>(skillsBalance.text));
                balance.InitCharactersBalnce(new SheetTable<int>(charactersBalance.text));
            }
            foreach (CharacterBalance character in balance.characters) {
                LANRIDORCharacterSlot slot = Instantiate(slotPrefab);
                slot.transform.SetParent(slotsParent);
                slot.SetCharacterBalance(character);
                slot.Show();
            }
        }
    }
}
