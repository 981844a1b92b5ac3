/*
 * Clears the selected product when a press shorter than 0.5 seconds ends with no objectLayer
 * collider within 50 units under the pointer.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class CancelCurrentProduct : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	private float ClickTime;
	public ProductsController productsController;
	public LayerMask objectLayer;
	
	public void OnPointerDown(PointerEventData eventData)
	{
		ClickTime = 0;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		var ray = Camera.main.ScreenPointToRay(eventData.position);
		if (ClickTime < 0.5f && !Physics.Raycast(ray, 50, objectLayer)) {
			productsController.CurrentProduct = null;
		}
	}

	private void Update()
	{
		if (Input.touchCount == 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				ClickTime = 1.0f;
			}
		}
		// Seconds since the last pointer down or new single touch.
		ClickTime += Time.deltaTime;
	}
}
