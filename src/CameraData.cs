/*
 * Serializable plain data holder for a position, rotation, fov and near and far values, with no
 * logic.
 */
using UnityEngine;
using UnityEngine.Rendering;

[System.Serializable]
public class CameraData
{
    public Vector3 position;
    public Quaternion rotation;
    public float fov;
    public float near;
    public float far;

    public CameraData()
    {
    }
}
