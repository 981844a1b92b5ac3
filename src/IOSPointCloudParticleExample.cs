/*
 * Holds inspector settings and private state for point-cloud particles: a particle system prefab,
 * a point cap, a particle size and frame and particle buffers.
 */
using UnityEngine;

public class IOSPointCloudParticleExample : MonoBehaviour
{
    public ParticleSystem pointCloudParticlePrefab;
    public int maxPointsToShow;
    private bool frameUpdated = false;
    private ParticleSystem currentPS;
    private ParticleSystem.Particle[] particles;
    public float particleSize = 1.0f;
}
