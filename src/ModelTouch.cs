/*
 * Each frame, a single touch that has just begun or is held still is cast from Camera.main against
 * layerMask. When it hits, the static ModelTouchEvent is raised with the hit transform.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ModelTouch : MonoBehaviour
{

    public static ModelTouchEvent ModelTouchEvent;
    public LayerMask layerMask;
    void Start()
    {
      
    }
    // Update is called once per frame
    void Update()
    {
		if(Input.touchCount>0&&Input.touchCount==1)
		{
            Touch touch = Input.GetTouch(0);
            // Stationary counts as well, so a finger held still raises the event again every
            // frame.
            if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
            {
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
                if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask)) 
                {
					if (ModelTouchEvent!=null)
					{
						ModelTouchEvent(hit.transform);
					}
                
                }

            }
		}
        
    }
}
