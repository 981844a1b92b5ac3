using UnityEngine;

// The AR scene's point-cloud view; WeldadexAR switches it on and off. Nothing is drawn here.
public class AndroidPointcloudVisualizer : MonoBehaviour
{
}
