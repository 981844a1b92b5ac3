// Stand-in for UnityEngine.Pose (Unity 2017+), which ARCore's DetectedPlane.CenterPose returns; the engine stand-in does not declare it.
namespace UnityEngine
{
    public struct Pose
    {
        public Vector3 position;
        public Quaternion rotation;
        public Pose(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
    }
}
