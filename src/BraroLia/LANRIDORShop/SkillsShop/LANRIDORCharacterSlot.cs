/*
 * A shop row for one character. SetCharacterBalance fills the title and cost keys and reads
 * ownership from PlayerPrefs. BuyCharacter spends money, persists ownership and raises BUY. Show
 * writes the cost into the localization variables. SetCharacterBalance must run first, since the
 * other methods read character.
 */
using UnityEngine;
using UnityEngine.UI;
using BraroLia.Localization;

namespace BraroLia.LANRIDORShop.SkillsShop {
    public class LANRIDORCharacterSlot : MonoBehaviour {
        public LANRIDORTextLocalizator titleText;
        public LANRIDORTextLocalizator costText;
        public GameObject buttonBuyItem;
        public bool isBought { get; private set; }
        private CharacterBalance character;

        private void Start () {
	    
	    }
	
	    private void Update () {
	    
	    }

        internal void SetCharacterBalance(CharacterBalance characterBalance) {
            character = characterBalance;
            titleText.TextKey = character.name;
            costText.TextKey = character.varCost;
            // A missing key reads as 0, so the character counts as owned only once a nonzero value
            // has been stored.
            isBought = PlayerPrefs.GetInt(character.varHasCharacter) != 0;
            buttonBuyItem.SetActive(!isBought);
        }

        public void BuyCharacter() {
            if (!isBought) {
                int money = LANRIDORVariables.Instance.GetInt("%MONEY%");
                // Money exactly equal to the cost is enough. For example, 50 money and a cost of
                // 50 leave 0.
                if (money >= character.cost) {
                    LANRIDORVariables.Instance.SaveVariable("%MONEY%", money - character.cost);
                    PlayerPrefs.SetInt(character.varHasCharacter, 1);
                    isBought = true;
                    buttonBuyItem.SetActive(!isBought);
                    // BUY is raised only after a successful purchase, NO_MONEY only on a
                    // shortfall, and neither when the character is already owned.
                    LANRIDOREventManager.TriggerEvent(LANRIDOREvent.BUY);
                } else {
                    LANRIDOREventManager.TriggerEvent(LANRIDOREvent.NO_MONEY);
                }
            }
        }

        public void Show() {
            // The cost is stored under varCost, the same name assigned to costText's key in
            // SetCharacterBalance.
            BraroLia.Localization.LANRIDORVariables.Instance.SetVariable(character.varCost, character.cost);
        }
    }
}
