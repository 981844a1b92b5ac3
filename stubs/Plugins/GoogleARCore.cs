// Stand-in for the GoogleARCore SDK: a session that tracks after 2 s and then finds one horizontal plane at y = 0.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.StandIn;

namespace GoogleARCore
{
    public enum SessionStatus { None, Initializing, Tracking, LostTracking, NotTracking }
    public enum DetectedPlaneFindingMode { Disabled, Horizontal, Vertical, HorizontalAndVertical }
    public enum TrackableQueryFilter { All, New, Updated }

    public class ARCoreSessionConfig
    {
        public DetectedPlaneFindingMode PlaneFindingMode = DetectedPlaneFindingMode.HorizontalAndVertical;
    }

    public class ARCoreSession : MonoBehaviour
    {
        public ARCoreSessionConfig SessionConfig = new ARCoreSessionConfig();
        void Awake() { Session.Attach(this); }
        void OnDestroy() { Session.Detach(this); }
    }

    // Draws the camera image behind the scene through a command buffer on its camera.
    public class ARCoreBackgroundRenderer : MonoBehaviour
    {
        /// <summary>
        /// No commands are ever added to this buffer, so nothing is drawn, unlike the SDK's
        /// renderer, which draws the camera image behind the scene.
        /// </summary>
        readonly CommandBuffer buffer = new CommandBuffer { name = "ARCore background" };
        void OnEnable() { GetComponent<Camera>().AddCommandBuffer(CameraEvent.AfterDepthTexture, buffer); }
        void OnDisable() { GetComponent<Camera>().RemoveCommandBuffer(CameraEvent.AfterDepthTexture, buffer); }
    }

    public abstract class Trackable { }

    public class DetectedPlane : Trackable
    {
        public Pose CenterPose { get; internal set; }
    }

    public static class Session
    {
        const float TrackingAfter = 2f;
        const int ScanFrames = 30;
        static ARCoreSession component;
        static float startTime;
        static int frame, scanned, planeFrame;
        static DetectedPlane plane;

        public static SessionStatus Status { get; private set; }

        static Session() { Runtime.BeforeUpdate += Tick; }

        internal static void Attach(ARCoreSession s)
        {
            component = s; startTime = Time.time; scanned = 0; plane = null; Status = SessionStatus.Initializing;
        }

        internal static void Detach(ARCoreSession s)
        {
            if (component != s) return;
            component = null; plane = null; Status = SessionStatus.None;
        }

        static void Tick()
        {
            frame++;
            if (component == null || !component.enabled) return;
            if (Status != SessionStatus.Tracking && Time.time - startTime >= TrackingAfter) Status = SessionStatus.Tracking;
            var mode = component.SessionConfig.PlaneFindingMode;
            // Only horizontal planes are ever made; in Vertical mode nothing is found, while the
            // SDK can detect vertical planes.
            if (Status != SessionStatus.Tracking || plane != null || (mode != DetectedPlaneFindingMode.Horizontal && mode != DetectedPlaneFindingMode.HorizontalAndVertical)) return;
            if (++scanned < ScanFrames) return;
            var cam = Camera.main;
            var c = cam != null ? cam.transform.position : Vector3.zero;
            plane = new DetectedPlane { CenterPose = new Pose(new Vector3(c.x, 0f, c.z), Quaternion.identity) };
            planeFrame = frame;
            Debug.Log("ARCore: horizontal plane found at " + plane.CenterPose.position);
        }

        public static void GetTrackables<T>(List<T> trackables, TrackableQueryFilter filter = TrackableQueryFilter.All) where T : Trackable
        {
            trackables.Clear();
            var p = plane as T;
            if (p != null && (filter == TrackableQueryFilter.All || planeFrame == frame)) trackables.Add(p);
        }
    }
}

namespace GoogleARCore.Examples.Common
{
    internal static class ExamplesCommonStandIn { }
}
