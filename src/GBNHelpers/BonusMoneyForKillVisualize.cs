/*
 * Writes "+" and the amount on the Text of the same object. instance searches the live objects on
 * first use, and searches again only while the cached one is destroyed or was never found.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GBNHelpers {
    /// <summary>
    /// Shows the money a kill earned ("+10") on its Text.
    /// </summary>
    public class BonusMoneyForKillVisualize : MonoBehaviour {
        static BonusMoneyForKillVisualize _instance;
        public static BonusMoneyForKillVisualize instance {
            get {
                if (_instance == null) {
                    _instance = FindObjectOfType<BonusMoneyForKillVisualize>();
                }
                return _instance;
            }
        }

        public void AddScore(int amount) {
            GetComponent<Text>().text = "+" + amount;
        }
    }
}
