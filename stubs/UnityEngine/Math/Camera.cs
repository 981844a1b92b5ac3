// Stand-in for UnityEngine.Camera (no drawing; projections computed as Unity's from the transform).
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
        public RenderTexture targetTexture { get; set; }
        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        float m_Aspect; bool m_AspectSet;
        Matrix4x4 m_Projection; bool m_ProjectionSet;
        readonly Dictionary<CameraEvent, List<CommandBuffer>> m_Buffers = new Dictionary<CameraEvent, List<CommandBuffer>>();

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                // With no enabled, active camera tagged MainCamera, this stub falls back to the
                // first enabled, active camera of any tag, unlike Unity, which then gives null.
                return first;
            }
        }

        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                float x0 = Mathf.Clamp01(m_Rect.xMin), y0 = Mathf.Clamp01(m_Rect.yMin), x1 = Mathf.Clamp01(m_Rect.xMax), y1 = Mathf.Clamp01(m_Rect.yMax);
                return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
            }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public float aspect
        {
            get { if (m_AspectSet) return m_Aspect; Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; }
            set { m_Aspect = value; m_AspectSet = true; }
        }
        public void ResetAspect() { m_AspectSet = false; }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_ProjectionSet) return m_Projection;
                if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
                float h = orthographicSize, w = h * aspect;
                return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
            }
            set { m_Projection = value; m_ProjectionSet = true; }
        }
        public void ResetProjectionMatrix() { m_ProjectionSet = false; }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                m.m20 = -m.m20; m.m21 = -m.m21; m.m22 = -m.m22; m.m23 = -m.m23;
                return m;
            }
        }
        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = worldToCameraMatrix.MultiplyPoint3x4(p);
            Vector4 clip = projectionMatrix * new Vector4(c.x, c.y, c.z, 1f);
            float w = clip.w == 0f ? 1e-7f : clip.w;
            return new Vector3(clip.x / w * 0.5f + 0.5f, clip.y / w * 0.5f + 0.5f, -c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Matrix4x4 inv = projectionMatrix.inverse;
            float nx = v.x * 2f - 1f, ny = v.y * 2f - 1f;
            Vector3 a = inv.MultiplyPoint(new Vector3(nx, ny, -1f)), b = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
            float t = Mathf.Approximately(b.z, a.z) ? 0f : (-v.z - a.z) / (b.z - a.z);
            return cameraToWorldMatrix.MultiplyPoint3x4(a + (b - a) * t);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }

        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect r = pixelRect;
            return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect r = pixelRect;
            return new Vector3(v.x * r.width + r.x, v.y * r.height + r.y, v.z);
        }

        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 a = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), b = ViewportToWorldPoint(new Vector3(v.x, v.y, farClipPlane));
            return new Ray(a, b - a);
        }
        public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }

        /// <summary>
        /// Does nothing in this stub, so nothing is drawn and no added command buffer runs, unlike
        /// Unity, which renders the camera at once when this is called.
        /// </summary>
        public void Render() { }

        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            List<CommandBuffer> l;
            if (!m_Buffers.TryGetValue(evt, out l)) m_Buffers[evt] = l = new List<CommandBuffer>();
            l.Add(buffer);
        }
        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer) { List<CommandBuffer> l; if (m_Buffers.TryGetValue(evt, out l)) l.Remove(buffer); }
        public void RemoveCommandBuffers(CameraEvent evt) { m_Buffers.Remove(evt); }
        public void RemoveAllCommandBuffers() { m_Buffers.Clear(); }
        public CommandBuffer[] GetCommandBuffers(CameraEvent evt) { List<CommandBuffer> l; return m_Buffers.TryGetValue(evt, out l) ? l.ToArray() : new CommandBuffer[0]; }
        public int commandBufferCount { get { int n = 0; foreach (var l in m_Buffers.Values) n += l.Count; return n; } }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum CameraEvent
    {
        BeforeDepthTexture, AfterDepthTexture, BeforeDepthNormalsTexture, AfterDepthNormalsTexture, BeforeGBuffer, AfterGBuffer,
        BeforeLighting, AfterLighting, BeforeFinalPass, AfterFinalPass, BeforeForwardOpaque, AfterForwardOpaque,
        BeforeImageEffectsOpaque, AfterImageEffectsOpaque, BeforeSkybox, AfterSkybox, BeforeForwardAlpha, AfterForwardAlpha,
        BeforeImageEffects, AfterImageEffects, AfterEverything, BeforeReflections, AfterReflections, BeforeHaloAndLensFlares, AfterHaloAndLensFlares
    }
    public class CommandBuffer
    {
        public string name = "";
        /// <summary>
        /// Clear and Release are empty in this stub, which holds no commands; in Unity, Clear
        /// removes all of the buffer's commands and Release frees the buffer.
        /// </summary>
        public void Clear() { }
        public void Release() { }
    }
}
