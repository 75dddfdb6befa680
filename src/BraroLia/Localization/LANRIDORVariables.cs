using UnityEngine;
using System.Collections.Generic;

namespace BraroLia.Localization {
    /// <summary>
    /// Named values (%NAME%) shown in texts, created lazily on first use. Saved values are also kept
    /// in PlayerPrefs as floats.
    /// </summary>
    public class LANRIDORVariables {
        static public LANRIDORVariables instance = null;
        public readonly Dictionary<string, float> variables = new Dictionary<string, float>();

        static public LANRIDORVariables Instance {
            get {
                return instance != null ? instance : (instance = new LANRIDORVariables());
            }
        }

        public void SetVariable(string name, float value) {
            variables[name] = value;
            LANRIDOREventManager.TriggerEvent(LANRIDOREvent.UPDATE_GUI);
        }

        public void SaveVariable(string name, float value) {
            PlayerPrefs.SetFloat(name, value);
            SetVariable(name, value);
        }

        /// <summary>
        /// A value not set in this run is read from PlayerPrefs.
        /// </summary>
        public int GetInt(string name) {
            float value;
            return (int)(variables.TryGetValue(name, out value) ? value : PlayerPrefs.GetFloat(name, 0));
        }
    }
}
