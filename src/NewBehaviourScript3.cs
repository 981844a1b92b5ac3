using UnityEngine;

public class NewBehaviourScript3 : MonoBehaviour
{
    public RenderTexture t;

    // Update is called once per frame
    void Update()
    {
        // Reassigned every frame, so a change to t shows up on the next frame.
        this.GetComponent<MeshRenderer>().material.mainTexture = t;
    }
}
