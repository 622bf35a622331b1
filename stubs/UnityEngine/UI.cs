/*
 * Stand-in for Unity's UI (UnityEngine.UI): Text, Image, Toggle and CanvasScaler as plain holders,
 * and the UnityEngine.SceneManagement namespace. Nothing is drawn.
 */
namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class Toggle : Behaviour {
        public bool isOn;
    }

    public class CanvasScaler : Behaviour {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}

namespace UnityEngine.SceneManagement {
    /// <summary>
    /// The scripts name this namespace and call nothing in it.
    /// </summary>
    public static class SceneManager {
    }
}
