/*
 * Reports whether the pointer is over any UI element this canvas's raycaster can hit, exposed
 * through a static Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ZheDang : MonoBehaviour
{
    public static ZheDang Instance;

    private EventSystem eventSystem;
    private GraphicRaycaster RaycastInCanvas;
    private void Awake()
    {
        // Set on every Awake, so the last instance to wake replaces any earlier one.
        Instance = this;

        RaycastInCanvas = gameObject.GetComponent<GraphicRaycaster>();
    }


    // Update is called once per frame
    void Update()
    {
    }

  

    /// <summary>
    /// Builds a pointer event at the current mouse position and raycasts it through this object's
    /// GraphicRaycaster. It returns true when at least one graphic was hit.
    /// </summary>
    public bool CheckGuiRaycastObjects()
    {   //射线检测
        PointerEventData eventData = new PointerEventData(eventSystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;

        List<RaycastResult> list = new List<RaycastResult>();
        RaycastInCanvas.Raycast(eventData, list);//ps：图片需设为不可穿透，按钮的Text需设为不穿透，否则将会连UI后面的物体也会检测出来
        return list.Count > 0;

    }
}
