// Stand-in for UnityEngine.UI.ScrollRect: a drag moves the content; content may overshoot while dragging and is put back in bounds when the drag ends;
// as Unity's, onValueChanged is raised in LateUpdate whenever the content has moved (a drag, normalizedPosition or the code moving it).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        [SerializeField] private RectTransform m_Content;
        bool m_Horizontal = true, m_Vertical = true, m_Dragging;
        Vector2 m_PointerStartLocalCursor, m_ContentStartPosition, m_PrevPosition;
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        /// <summary>
        /// Only stored: nothing moves the content by it, unlike Unity, whose ScrollRect with
        /// inertia on keeps scrolling at this velocity after a drag.
        /// </summary>
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public void StopMovement() { velocity = Vector2.zero; }

        RectTransform viewRect { get { return transform as RectTransform; } }

        // Content and view extents along an axis, in the view's local space.
        void Bounds(int axis, out float viewMin, out float viewMax, out float contentMin, out float contentMax)
        {
            Rect v = viewRect.rect, c = m_Content.rect;
            viewMin = axis == 0 ? v.xMin : v.yMin; viewMax = axis == 0 ? v.xMax : v.yMax;
            Vector3 a = viewRect.InverseTransformPoint(m_Content.TransformPoint(new Vector3(c.xMin, c.yMin, 0f)));
            Vector3 b = viewRect.InverseTransformPoint(m_Content.TransformPoint(new Vector3(c.xMax, c.yMax, 0f)));
            contentMin = Math.Min(a[axis], b[axis]); contentMax = Math.Max(a[axis], b[axis]);
        }

        float GetNormalized(int axis)
        {
            if (m_Content == null || viewRect == null) return 0f;
            float vMin, vMax, cMin, cMax; Bounds(axis, out vMin, out vMax, out cMin, out cMax);
            float hidden = (cMax - cMin) - (vMax - vMin);
            if (hidden <= 0f) return vMin > cMin ? 1f : 0f;
            return (vMin - cMin) / hidden;
        }

        void SetNormalized(float value, int axis)
        {
            if (m_Content == null || viewRect == null) return;
            float vMin, vMax, cMin, cMax; Bounds(axis, out vMin, out vMax, out cMin, out cMax);
            float delta = vMin - value * ((cMax - cMin) - (vMax - vMin)) - cMin;
            if (Math.Abs(delta) <= 0.01f) return;
            Vector2 p = m_Content.anchoredPosition; p[axis] += delta;
            m_Content.anchoredPosition = p;
            velocity = Vector2.zero;
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }

        void SetContentAnchoredPosition(Vector2 position)
        {
            Vector2 old = m_Content.anchoredPosition;
            if (!m_Horizontal) position.x = old.x;
            if (!m_Vertical) position.y = old.y;
            if (position == old) return;
            m_Content.anchoredPosition = position;
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null || m_Content.anchoredPosition == m_PrevPosition) return;
            m_PrevPosition = m_Content.anchoredPosition;
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        bool LocalCursor(PointerEventData e, out Vector2 local)
        {
            local = Vector2.zero;
            return viewRect != null && RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, e.position, e.pressEventCamera, out local);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            if (!LocalCursor(eventData, out m_PointerStartLocalCursor)) return;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 local;
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || !LocalCursor(eventData, out local)) return;
            // The content follows the pointer one to one, even past the bounds; Unity's Elastic
            // mode damps the overshoot with a rubber-band curve.
            SetContentAnchoredPosition(m_ContentStartPosition + (local - m_PointerStartLocalCursor));
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
            Vector2 p = m_Content.anchoredPosition;
            for (int axis = 0; axis < 2; axis++)
            {
                float vMin, vMax, cMin, cMax; Bounds(axis, out vMin, out vMax, out cMin, out cMax);
                if (cMax - cMin < vMax - vMin) { float pad = (vMax - vMin) - (cMax - cMin); cMin -= pad * m_Content.pivot[axis]; cMax += pad * (1f - m_Content.pivot[axis]); }
                // The snap back happens at once, whereas Unity's default Elastic movement eases
                // the content back over several frames.
                if (cMin > vMin) p[axis] += vMin - cMin;
                else if (cMax < vMax) p[axis] += vMax - cMax;
            }
            SetContentAnchoredPosition(p);
        }
    }
}
