/*
 * Holds hit-test settings only: the transform to place, the layers to test and a maximum ray
 * distance of 30 units by default. It has no logic of its own.
 */
using UnityEngine;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;

namespace UnityEngine.XR.iOS
{
    /// <summary>
    /// https://developer.apple.com/documentation/arkit/handling_3d_interaction_and_ui/placing_objects_and_handling_3d_interaction
    /// </summary>
    public class EditorHitTest : MonoBehaviour
    {
        public Transform m_HitTransform;
        public LayerMask collisionLayerMask;
        public float maxRayDistance = 30.0f;
    }
}
