/*
 * Turns this object every frame so that its forward axis points at the main camera, keeping it
 * facing the viewer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ARUIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Transform target;
    public float speed;
    public float floor_High;
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
    void Update()
    {
        transform.transform.LookAt(Camera.main.transform);
    }
}
