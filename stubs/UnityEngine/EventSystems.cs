// Stand-in for the Unity engine: the event system's selection and the pointer and drag handler
// interfaces. The host calls handlers as the event system would (EngineHost.Click, EngineHost.Drag).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here, while Unity keeps it on the event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        internal static EventSystem s_Current;

        /// <summary>Made on first use when the scene has none.</summary>
        public static EventSystem current
        {
            get
            {
                // Unity returns null when no EventSystem exists. This stub makes one on first
                // read, on an asset object that gets no messages.
                if (s_Current == null) s_Current = EngineHost.Prefab("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
            set { s_Current = value; }
        }

        public int pixelDragThreshold = 10;

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}
