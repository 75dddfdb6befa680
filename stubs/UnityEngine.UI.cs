// Stand-in for Unity's UI, events and scene loading: only the members the game's scripts and the
// example call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Stand-in only: the name of the scene last loaded; the host builds its content.</summary>
        public static string loadedScene;

        /// <summary>Clears the scene and records the name.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in GameObject.scene.ToList())
            {
                if (!go.destroyed) Object.Destroy(go);
            }
            loadedScene = sceneName;
        }
    }
}
