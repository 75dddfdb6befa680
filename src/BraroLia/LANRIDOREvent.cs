/*
 * A string-keyed publish/subscribe hub. Event names are kept as string constants, and a lazily
 * created singleton maps each name to one UnityEvent. Listeners register and unregister by name,
 * and TriggerEvent invokes every listener stored under that name. Names that were never registered
 * are silently ignored by both removal and triggering.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace BraroLia {
    /// <summary>
    /// Event-name constants used as dictionary keys. They are static but not readonly, so
    /// reassigning one changes the key that later callers use.
    /// </summary>
    public class LANRIDOREvent {
        public static string NO_MONEY = "no_money";
        public static string CLOUD_LOAD_START = "cloud_load_start";
        public static string CLOUD_LOADED = "cloud_loaded";
        public static string BUY = "buy";
        public static string UPDATE_GUI = "update_gui";
    }

    public class LANRIDOREventManager {
        /// <summary>
        /// This is public and assignable. Setting it to null makes the next Instance access build a
        /// fresh, empty manager, and every registered listener is dropped.
        /// </summary>
        static public LANRIDOREventManager instance = null;
        private readonly Dictionary<string, UnityEvent> eventDictionary;
        private LANRIDOREventManager() {
            eventDictionary = new Dictionary<string, UnityEvent>();
        }

        static public LANRIDOREventManager Instance {
            get {
                return instance != null ? instance : (instance = new LANRIDOREventManager());
            }
        }

        /// <summary>
        /// The first listener for a name creates that name's UnityEvent, and later listeners are
        /// appended to it.
        /// </summary>
        static public void AddEventListener(string eventName, UnityAction listener) {
            UnityEvent thisEvent = null;
            if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
                thisEvent.AddListener(listener);
            } else {
                thisEvent = new UnityEvent();
                thisEvent.AddListener(listener);
                Instance.eventDictionary.Add(eventName, thisEvent);
            }
        }

        static public void RemoveEventListener(string eventName, UnityAction listener) {
            UnityEvent thisEvent = null;
            if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
                // The UnityEvent stays in the dictionary even after its last listener is removed.
                thisEvent.RemoveListener(listener);
            }
        }

        static public void TriggerEvent(string eventName) {
            UnityEvent thisEvent = null;
            if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
                thisEvent.Invoke();
            }
        }
    }
}
