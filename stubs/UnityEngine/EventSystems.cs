// Stand-in for the game engine's API (UnityEngine.EventSystems): the event system's selection and the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    /// <summary>A plain object (in no scene, so it outlives scene loads); keeps the selected object.</summary>
    public class EventSystem
    {
        static EventSystem s_Current;

        /// <summary>Never null: made on first use.</summary>
        public static EventSystem current { get { return s_Current ?? (s_Current = new EventSystem()); } }

        GameObject m_Selected;

        /// <summary>Null once the selected object is destroyed.</summary>
        public GameObject currentSelectedGameObject { get { return m_Selected ? m_Selected : null; } }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { m_Selected = selected; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
