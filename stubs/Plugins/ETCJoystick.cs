// Stand-in for EasyTouch Controls' ETCJoystick: the host's drag on the joystick object raises onTouchStart, onMove, onTouchUp.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ETCJoystick : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerUpHandler
{
    [Serializable] public class OnMoveHandler : UnityEvent<Vector2> { }
    [Serializable] public class OnTouchStartHandler : UnityEvent { }
    [Serializable] public class OnTouchUpHandler : UnityEvent { }

    public OnMoveHandler onMove = new OnMoveHandler();
    public OnTouchStartHandler onTouchStart = new OnTouchStartHandler();
    public OnTouchUpHandler onTouchUp = new OnTouchUpHandler();
    /// <summary>
    /// Only stored here; the stub draws no joystick, so hiding it changes nothing, unlike the
    /// plug-in.
    /// </summary>
    public bool visible = true;
    const float Radius = 100f;
    bool touched;
    Vector2 offset;

    public void OnPointerDown(PointerEventData eventData) { Press(); }
    public void OnBeginDrag(PointerEventData eventData) { Press(); }
    public void OnDrag(PointerEventData eventData)
    {
        Press();
        offset += eventData.delta;
        onMove.Invoke(Vector2.ClampMagnitude(offset / Radius, 1f));
    }
    public void OnEndDrag(PointerEventData eventData) { Release(); }
    public void OnPointerUp(PointerEventData eventData) { Release(); }

    void Press()
    {
        if (touched) return;
        touched = true; offset = Vector2.zero;
        onTouchStart.Invoke();
    }

    void Release()
    {
        if (!touched) return;
        touched = false; offset = Vector2.zero;
        onTouchUp.Invoke();
    }
}
