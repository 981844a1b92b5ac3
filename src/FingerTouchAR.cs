/*
 * Moves the object over the horizontal plane with a one-finger drag and turns it about the
 * vertical axis with two fingers, but only while Activate is set.
 */
using UnityEngine;
/// <summary>
/// AR 物体,手势操作
/// </summary>
public class FingerTouchAR : MonoBehaviour {
    private float moveSpeed = 0.1F;
    private float RotSpeed = 0.1f;

    private Touch oldTouch1;  //上次触摸点1(手指1)  
    private Touch oldTouch2;  //上次触摸点2(手指2)  

    private Camera _camera;

    public bool Activate;
    private void OnEnable()
    {
        _camera = Camera.main;
    }

    void Update()
    {
        if (!Activate)
        {
            return;
        }
        if (Input.touchCount <= 0)
        {
            return;
        }

        #region 物体跟随手指

        if (Input.touchCount == 1)
        { //单点触摸,水平上下移动  
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // Get movement of the finger since last frame
                Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                // Move object across XZ plane
                Vector3 v3 = new Vector3(touchDeltaPosition.x, 0, touchDeltaPosition.y);
                float yRot = _camera.transform.rotation.eulerAngles.y;
                // Rotating the drag by the camera's yaw makes an upward swipe move the object away
                // from the viewer; a 100-pixel swipe times 0.1 moves it 10 world units.
                v3 = Quaternion.Euler(0, yRot, 0) * v3;
                transform.Translate(v3 * moveSpeed, Space.World);
            }
        }

        #endregion

        #region 物体双指旋转
        Touch newTouch1 = Input.GetTouch(0);
        Touch newTouch2 = newTouch1;
        if (Input.touchCount == 2)
        { //多点touch ，第一个触摸点touch逻辑  
            newTouch2 = Input.GetTouch(1);
            // In the frame the second finger lands, both touches are only recorded, so the first
            // rotation compares against real starting positions.
            if (newTouch2.phase == TouchPhase.Began)
            { //多点touch ，第二个触摸点touch逻辑 记录起始位置  
                oldTouch2 = newTouch2;
                oldTouch1 = newTouch1;
                return;
            }

            //计算两点间距离 然后进行旋转  
            float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
            float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);
            // Spreading the fingers turns the object one way and pinching turns it the other; a
            // 50-pixel increase in spacing gives 5 degrees.
            float offset = newDistance - oldDistance;

            transform.localRotation *= Quaternion.Euler(0, offset * RotSpeed, 0);

            oldTouch1 = newTouch1;
            oldTouch2 = newTouch2;
        }
        #endregion

    }
}
