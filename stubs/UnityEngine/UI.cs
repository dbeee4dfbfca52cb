// Stand-in for the game engine's API (UnityEngine.UI): UI components, plain holders of their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public FontStyle fontStyle;
        public TextAnchor alignment;

        /// <summary>Estimated: half the font size per character (nothing is laid out).</summary>
        public float preferredWidth { get { return (text ?? "").Length * fontSize * 0.5f; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour { }

    /// <summary>A click selects the field; the host types by setting text of the selected field.</summary>
    public class InputField : MonoBehaviour
    {
        public string text = "";

        public void OnPointerClick(PointerEventData eventData) { EventSystem.current.SetSelectedGameObject(gameObject, eventData); }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}
