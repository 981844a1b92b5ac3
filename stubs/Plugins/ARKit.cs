// Stand-in for the rest of the Unity ARKit plug-in (UnityEngine.XR.iOS): session configuration and anchor types as plain holders.
using System;

namespace UnityEngine.XR.iOS
{
    public enum UnityARAlignment { UnityARAlignmentGravity, UnityARAlignmentGravityAndHeading, UnityARAlignmentCamera }
    [Flags] public enum UnityARPlaneDetection { None = 0, Horizontal = 1, Vertical = 2, HorizontalAndVertical = 3 }
    [Flags] public enum UnityARSessionRunOption { ARSessionRunOptionResetTracking = 1, ARSessionRunOptionRemoveExistingAnchors = 2 }

    public struct ARKitWorldTrackingSessionConfiguration
    {
        public UnityARAlignment alignment;
        public UnityARPlaneDetection planeDetection;
        public bool getPointCloudData;
        public bool enableLightEstimation;
    }

    public struct ARPlaneAnchor
    {
        public string identifier;
        public Matrix4x4 transform;
    }

    public class UnityARSessionNativeInterface
    {
        public delegate void ARAnchorAdded(ARPlaneAnchor anchorData);
        public delegate void ARAnchorUpdated(ARPlaneAnchor anchorData);
        public delegate void ARAnchorRemoved(ARPlaneAnchor anchorData);
        public static event ARAnchorAdded ARAnchorAddedEvent;
        public static event ARAnchorUpdated ARAnchorUpdatedEvent;
        public static event ARAnchorRemoved ARAnchorRemovedEvent;

        static UnityARSessionNativeInterface instance;
        public ARKitWorldTrackingSessionConfiguration Config { get; private set; }
        public UnityARSessionRunOption RunOptions { get; private set; }

        public static UnityARSessionNativeInterface GetARSessionNativeInterface()
        {
            return instance ?? (instance = new UnityARSessionNativeInterface());
        }

        /// <summary>
        /// Only stores the configuration and logs it; unlike the ARKit plug-in, it starts no native
        /// session, and no anchor event is ever raised here.
        /// </summary>
        public void RunWithConfigAndOptions(ARKitWorldTrackingSessionConfiguration config, UnityARSessionRunOption runOptions)
        {
            Config = config; RunOptions = runOptions;
            Debug.Log("ARKit: run with " + config.planeDetection + " plane detection, options " + runOptions);
        }
    }

    public static class UnityARMatrixOps
    {
        public static Vector3 GetPosition(Matrix4x4 matrix) { return new Vector3(matrix.m03, matrix.m13, matrix.m23); }
        public static Quaternion GetRotation(Matrix4x4 matrix)
        {
            return Quaternion.LookRotation(matrix.GetColumn(2), matrix.GetColumn(1));
        }
    }
}
