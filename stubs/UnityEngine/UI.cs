// Stand-in for the game engine's API (UnityEngine.UI, UnityEngine.Events): UI components, plain holders of their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in m_Listeners.ToArray()) a(); }
    }
}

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

    /// <summary>A click (OnPointerClick, sent by the host) invokes onClick while the button is active and enabled.</summary>
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled) onClick.Invoke();
        }
    }

    /// <summary>A click selects the field; the host types by setting text of the selected field.</summary>
    public class InputField : MonoBehaviour, IPointerClickHandler
    {
        public string text = "";

        public void OnPointerClick(PointerEventData eventData) { EventSystem.current.SetSelectedGameObject(gameObject, eventData); }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}
