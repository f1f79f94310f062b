// Stand-in for Unity's UI package (UnityEngine.UI) and scene loading (UnityEngine.SceneManagement), written
// from the game's calls. A prefab's Button lists its click handlers by name ("Method" or "Method 3"), called
// on the nearest component on the button or above it that has that public method.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color disabledColor;
    }

    [Serializable]
    public class UnityEventBase
    {
        [SerializeField] internal List<string> persistent = new List<string>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        internal Component owner;
        public void Invoke()
        {
            foreach (var call in persistent) Call(call);
        }

        void Call(string call)
        {
            string[] parts = call.Split(' ', 2);
            for (Transform t = owner.transform; t != null; t = t.parent)
                foreach (var c in t.GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = c.GetType().GetMethod(parts[0], BindingFlags.Instance | BindingFlags.Public);
                    if (m == null || m.GetParameters().Length != parts.Length - 1) continue;
                    object[] args = parts.Length == 1 ? null : new[] { Convert.ChangeType(parts[1], m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                    m.Invoke(c, args);
                    return;
                }
            throw new MissingMethodException(owner.name, parts[0]);
        }
    }

    public class Button : Behaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ColorBlock colors;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image => GetComponent<Image>();

        /// <summary>What a tap on the button does (the host's `click`).</summary>
        public void Click()
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }
}

namespace UnityEngine
{
    /// <summary>Loading is instant (progress 0.9); the scene switches at the end of the frame in which activation is allowed.</summary>
    public class AsyncOperation
    {
        internal string scene;
        bool allow;
        public float progress => 0.9f;
        public bool allowSceneActivation
        {
            get => allow;
            set
            {
                allow = value;
                if (value) Engine.sceneToLoad = scene;
                else if (Engine.sceneToLoad == scene) Engine.sceneToLoad = null;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.sceneToLoad = name;
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            op.allowSceneActivation = true;
            return op;
        }
    }
}
