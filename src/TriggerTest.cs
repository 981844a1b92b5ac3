/*
 * Each frame, casts a ray from the main camera through this object's own screen position and
 * returns the object to the last point where that ray hit the chosen layers.
 */
using UnityEngine;

public partial class TriggerTest : MonoBehaviour
{
    private Vector3 lastHitPoint;

    public LayerMask layer;
    public float speed = 0.5f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // While the left button is held, horizontal mouse motion spins the object around its Y
            // axis.
            transform.Rotate(0, Input.GetAxis("Mouse X"), 0);
        }
        Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.position));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100f, layer))
        {

            lastHitPoint = hit.point;
        }
        else
        {
            transform.position = lastHitPoint;
        }


    }


    private void OnTriggerEnter(Collider other)
    {

    }
}
