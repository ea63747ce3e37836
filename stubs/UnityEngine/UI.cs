// Stand-in for the Unity engine's UI: graphics, buttons, scroll rects and layout groups hold their
// values; nothing is laid out or drawn. A ScrollRect moves its content by the drag.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear() { }
    }

    public class CanvasRenderer : Component
    {
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button counts as a click here; Unity's Button ignores every button but
            // the left.
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        /// <summary>
        /// These are plain stored numbers, not tied to the content's position as they are in Unity.
        /// </summary>
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content != null) content.anchoredPosition += new Vector2(horizontal ? eventData.delta.x : 0, vertical ? eventData.delta.y : 0);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class BaseRaycaster : UIBehaviour
    {
    }

    public class GraphicRaycaster : BaseRaycaster
    {
    }
}
