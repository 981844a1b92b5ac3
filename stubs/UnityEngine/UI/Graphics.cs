// Stand-in for UnityEngine.UI graphics (Graphic, Image, RawImage, Text, GraphicRaycaster) and Canvas, CanvasGroup, RectTransformUtility, TextGenerator.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class RectTransformUtility
    {
        RectTransformUtility() { }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Vector3 o, d;
            if (cam == null) { o = new Vector3(screenPoint.x, screenPoint.y, -100f); d = Vector3.forward; }
            else { var ray = cam.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0f)); o = ray.origin; d = ray.direction; }
            Vector3 n = rect.rotation * Vector3.back;
            float den = Vector3.Dot(d, n);
            if (Math.Abs(den) < 1e-6f) return false;
            float t = Vector3.Dot(rect.position - o, n) / den;
            if (t < 0f) return false;
            worldPoint = o + d * t;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 w;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out w)) return false;
            Vector3 l = rect.InverseTransformPoint(w);
            localPoint = new Vector2(l.x, l.y);
            return true;
        }
    }

    public struct TextGenerationSettings
    {
        public int fontSize;
        public float lineSpacing;
        public Vector2 generationExtents;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
    }

    // Glyph widths are estimated: a CJK character is fontSize wide, a space 0.3 and anything else 0.55 of it; a line is 1.15 fontSize high.
    public sealed class TextGenerator
    {
        public int characterCountVisible { get; private set; }

        internal static float CharWidth(char c, int size) { return c >= 0x2E80 ? size : c == ' ' ? size * 0.3f : size * 0.55f; }
        internal static float LineHeight(int size, float spacing) { return size * 1.15f * spacing; }

        internal static float Measure(string s, int size, float wrapWidth, out int lines)
        {
            float x = 0f, widest = 0f; lines = 1;
            foreach (char c in s ?? "")
            {
                float cw = c == '\n' ? 0f : CharWidth(c, size);
                if (c == '\n' || (wrapWidth > 0f && x > 0f && x + cw > wrapWidth)) { lines++; x = 0f; }
                x += cw; widest = Math.Max(widest, x);
            }
            return widest;
        }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            float w = settings.generationExtents.x, lh = LineHeight(settings.fontSize, settings.lineSpacing);
            bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap && w > 0f;
            int maxLines = settings.verticalOverflow == VerticalWrapMode.Truncate && lh > 0f ? Math.Max(1, (int)(settings.generationExtents.y / lh)) : int.MaxValue;
            int lines = 1, count = 0; float x = 0f;
            foreach (char c in str ?? "")
            {
                float cw = c == '\n' ? 0f : CharWidth(c, settings.fontSize);
                if (c == '\n' || (wrap && x > 0f && x + cw > w)) { lines++; x = 0f; if (lines > maxLines) break; }
                x += cw; count++;
            }
            characterCountVisible = count;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    static class StandIn
    {
        // Looks a component up without GetComponent<T>, which would add one to a scene placeholder.
        internal static T Find<T>(GameObject go) where T : class
        {
            foreach (var c in go.GetComponents<Component>()) { var t = c as T; if (t != null) return t; }
            return null;
        }
    }

    public abstract class Graphic : UIBehaviour
    {
        RectTransform m_RectTransform;
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public RectTransform rectTransform
        {
            get
            {
                if (ReferenceEquals(m_RectTransform, null)) m_RectTransform = transform as RectTransform ?? GetComponent<RectTransform>();
                return m_RectTransform;
            }
        }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;
        /// <summary>
        /// Image does not override SetNativeSize, so calling it on an Image changes nothing, unlike
        /// Unity, where it sizes the rect to the sprite's pixel size.
        /// </summary>
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public override void SetNativeSize()
        {
            if (texture == null) return;
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, texture.width);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, texture.height);
        }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = string.Empty;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { fontSize = fontSize, lineSpacing = lineSpacing, generationExtents = extents, horizontalOverflow = horizontalOverflow, verticalOverflow = verticalOverflow };
        }

        public virtual float preferredWidth { get { int n; return TextGenerator.Measure(m_Text, fontSize, 0f, out n); } }
        public virtual float preferredHeight
        {
            get
            {
                int n; float w = horizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null ? rectTransform.rect.width : 0f;
                TextGenerator.Measure(m_Text, fontSize, w, out n);
                return n * TextGenerator.LineHeight(fontSize, lineSpacing);
            }
        }
    }

    // Hits only the object the host's UI input is over (EventSystem.standInPointerOver), when it lies under this raycaster.
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var go = EventSystem.standInPointerOver;
            // raycastTarget and CanvasGroup.blocksRaycasts are not consulted, and the hit need not
            // carry a Graphic, whereas Unity's GraphicRaycaster reports only graphics with
            // raycastTarget set that no group blocks.
            if (go == null || !go.activeInHierarchy) return;
            var t = go.transform;
            while (t != null && t != transform) t = t.parent;
            if (t == null) return;
            resultAppendList.Add(new RaycastResult { gameObject = go, module = this, screenPosition = eventData.position, worldPosition = go.transform.position });
        }
    }
}
