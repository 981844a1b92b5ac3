// Stand-in for UnityEngine.UI layout: layout groups and ContentSizeFitter as holders; preferred sizes from Text estimates and group sums.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        /// <summary>
        /// Empty: a group never positions or sizes its children here, unlike Unity, whose layout
        /// groups arrange them during a layout rebuild.
        /// </summary>
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        int m_ConstraintCount = 2;
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); } }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }

        void Fit(int axis, FitMode mode)
        {
            var rt = transform as RectTransform;
            if (mode == FitMode.Unconstrained || rt == null) return;
            float size = mode == FitMode.MinSize ? LayoutUtility.GetMinSize(rt, axis) : LayoutUtility.GetPreferredSize(rt, axis);
            rt.SetSizeWithCurrentAnchors(axis == 0 ? RectTransform.Axis.Horizontal : RectTransform.Axis.Vertical, size);
        }
        public virtual void SetLayoutHorizontal() { Fit(0, horizontalFit); }
        public virtual void SetLayoutVertical() { Fit(1, verticalFit); }
    }

    public static class LayoutRebuilder
    {
        // Applies the content size fitters under layoutRoot, deepest first.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            var fitters = layoutRoot.GetComponentsInChildren<ContentSizeFitter>();
            for (int i = fitters.Length - 1; i >= 0; i--) { fitters[i].SetLayoutHorizontal(); fitters[i].SetLayoutVertical(); }
        }
    }

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) { return Size(rect, axis, false); }
        public static float GetPreferredSize(RectTransform rect, int axis) { return Size(rect, axis, true); }

        // A Text gives its estimated size; a horizontal or vertical group the sum (along its axis) or the largest (across) of its
        // active children, a child without a size of its own counting with its rect; anything else 0.
        static float Size(RectTransform rect, int axis, bool preferred)
        {
            float v = 0f;
            var text = StandIn.Find<Text>(rect.gameObject);
            if (text != null && text.enabled && preferred) v = axis == 0 ? text.preferredWidth : text.preferredHeight;
            var group = StandIn.Find<HorizontalOrVerticalLayoutGroup>(rect.gameObject);
            if (group == null || !group.enabled) return v;
            bool along = (group is HorizontalLayoutGroup) == (axis == 0);
            float sum = 0f; int n = 0;
            for (int i = 0; i < rect.childCount; i++)
            {
                var child = rect.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeSelf) continue;
                float s = Size(child, axis, preferred);
                if (s <= 0f && preferred) s = axis == 0 ? child.rect.width : child.rect.height;
                sum = along ? sum + s : Mathf.Max(sum, s); n++;
            }
            if (along && n > 1) sum += group.spacing * (n - 1);
            return Mathf.Max(v, sum);
        }
    }
}
