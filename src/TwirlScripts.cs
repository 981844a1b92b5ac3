/*
 * Image effect that passes a z-axis rotation of angle degrees, plus a center and radius, to a
 * material. It then blits the camera's source image through that material into the destination.
 */
using UnityEngine;

public class TwirlScripts : MonoBehaviour {

	[Range(0.0f,360.0f)]
	public float angle;
	public Material material;

	[ExecuteInEditMode]
	public Vector2 radius = new Vector2(0.3f, 0.3f);
	public Vector2 center = new Vector2(0.5f, 0.5f);


	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
        var rotationMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0f, 0f, angle), Vector3.one);

        material.SetMatrix("_RotationMatrix", rotationMatrix);
        // Center and radius are packed into one vector as (center.x, center.y, radius.x, radius.y)
        // for the shader.
        material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
        Graphics.Blit(source, destination, material);

    }
}
