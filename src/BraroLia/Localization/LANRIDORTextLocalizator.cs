using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace BraroLia.Localization {
    /// <summary>
    /// Shows TextKey on its Text with each %NAME% variable replaced by its value, again whenever a
    /// variable changes. There is no translation table: the key is the text.
    /// </summary>
    public class LANRIDORTextLocalizator : MonoBehaviour {
        private string textKey;

        public string TextKey {
            get { return textKey; }
            set {
                textKey = value;
                Refresh();
            }
        }

        private void Awake() {
            LANRIDOREventManager.AddEventListener(LANRIDOREvent.UPDATE_GUI, Refresh);
        }

        private void OnDestroy() {
            LANRIDOREventManager.RemoveEventListener(LANRIDOREvent.UPDATE_GUI, Refresh);
        }

        private void Refresh() {
            string shown = textKey;
            foreach (KeyValuePair<string, float> variable in LANRIDORVariables.Instance.variables) {
                shown = shown.Replace(variable.Key, variable.Value.ToString());
            }
            GetComponent<Text>().text = shown;
        }
    }
}
