/*
 * Declares an empty MonoBehaviour in the UnityEngine.XR.iOS namespace.
 */
using UnityEngine;

namespace UnityEngine.XR.iOS
{
    public class IOSUnityARAmbient : MonoBehaviour
    {

	}
}
