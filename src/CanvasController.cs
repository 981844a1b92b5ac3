/*
 * Drives pinch zoom, one-finger panning and horizontal swipes on a full-screen background rect,
 * and keeps a minimap frame in step with it. Each frame, Update reads the touches unless a product
 * is selected or the pointer is over GUI. At zoom 1, swipes switch camera; pinches rescale about
 * the touch midpoint; drags move the rect. Zoom and the visible centre are kept in
 * SceneDataController as background_size_times and center_Larger, in target-texture pixels, and
 * MoveMethod and the pinch code always update the two together. Every change calls
 * SetMinimapPosition, which resizes and places the minimap frame and restarts a coroutine that
 * briefly shows the minimap and then the zoom percentage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour {
    public GameObject xuanfuButton;

    void Start()
    {
        panal_Menu = transform.root.GetComponentInChildren<MenuButtonsController>().gameObject;
        rect_transform = transform as RectTransform;
        minimap_shrink_size = Camera.main.GetComponent<InitScene>().minimap_shrink_size;
        // The callback sets HasProduct, which blocks all gestures in Update while a product is
        // selected.
        ProductsController.Instance.callback_currentProduct += ProductsController_callback_currentProduct;
    }

    private RectTransform rect_transform;

    public int scaleMax = 5;
    public int scaleMin = 1;

    private int minimap_shrink_size;        //确保minimap和主背景保持成倍数关系。（因为主背景放大后的left下角的值不是刚好显示minimap高亮部分的left下角处的值）
    /// <summary>
    /// Zero until Update first finds a target texture on the main camera; these pixel sizes are
    /// what all zoom and pan maths divides and compares against.
    /// </summary>
    private int Camera_main_targetTexture_width;
    private int Camera_main_targetTexture_height;
    public RectTransform minimap_WithSize;

    private bool HasProduct;

    private Vector2 touch_Begen_position;
    private Vector2 touch_End_position;
    private GameObject panal_Menu;

    /// <summary>
    /// Finger distance when the current pinch began; each later pinch frame scales by the ratio of
    /// the new distance to this one.
    /// </summary>
    private float two_touch_dir;
    /// <summary>
    /// Scale applied on the previous pinch frame, used to tell shrinking from growing; starts at 0.
    /// </summary>
    private float old_scale_x;

    /// <summary>
    /// Sum of one-finger move deltas since the last frame with no touches, read when the touch ends
    /// to detect a swipe.
    /// </summary>
    private Vector2 delt_total = Vector2.zero;

    // Update is called once per frame
    void Update() {
        if (Input.touchCount == 0) {
            delt_total = Vector2.zero;
        }
        if (!HasProduct && !ZheDang.Instance.CheckGuiRaycastObjects()) {
            // Swipes are only read when more than one camera exists and the zoom is exactly 1.
            if (DataManager.Instance.camera_Count > 1 && SceneDataController.Instance.background_size_times == 1) {
                if (Input.touchCount == 1) {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                        delt_total += Input.GetTouch(0).deltaPosition;
                    }
                    if (Input.GetTouch(0).phase == TouchPhase.Ended) {

                        // Example: with Screen.width 1080 the threshold is 108 pixels, so a net
                        // drag of +150 calls TurnUp, -150 calls TurnDown and +80 does nothing.
                        if (delt_total.x > Screen.width * 0.1f) {
                            Camera.main.GetComponent<InitScene>().TurnUp();
                        } else if (delt_total.x < Screen.width * 0.1f * -1) {
                            Camera.main.GetComponent<InitScene>().TurnDown();
                        }
                    }
                }
            }
            // The frame that first records the texture size skips pinch and pan, because they sit
            // in the else branches of this check.
            if (Camera_main_targetTexture_width == 0 && Camera.main.targetTexture) {
                Camera_main_targetTexture_width = Camera.main.targetTexture.width;
                Camera_main_targetTexture_height = Camera.main.targetTexture.height;
            } else if (Input.touchCount > 1) {
                // The first pinch frame records the baseline distance and scale and moves the
                // pivot to the finger midpoint, converted to texture space and normalised to 0–1,
                // so the rect grows or shrinks about that point.
                if (twoTouch_Begen) {
                    //记录缩放基准
                    Vector2 center = (Input.GetTouch(0).position + Input.GetTouch(1).position) / 2;
                    two_touch_dir = (Input.GetTouch(1).position - Input.GetTouch(0).position).magnitude;
                    scale_x = rect_transform.localScale.x;

                    //控制放大的中心
                    Vector2 center_change = SceneDataController.Instance.ScreenVectorChange(center);
                    float dirx = center_change.x / Camera_main_targetTexture_width;
                    float diry = center_change.y / Camera_main_targetTexture_height;
                    SceneDataController.Instance.SetPivot(rect_transform, new Vector2(dirx, diry));

                    SetMinimapPosition();
                    twoTouch_Begen = false;
                } else {
                    //缩放算法
                    float new_touch = (Input.GetTouch(1).position - Input.GetTouch(0).position).magnitude;
                    //以原先为基础增加缩放
                    float scale_droop = new_touch / two_touch_dir;
                    float scale_x_change = scale_x * scale_droop;
                    // Example: start scale 1.5 with finger distance going from 200 to 300 gives
                    // 2.25; a raw 2.257 is truncated to 2.25.
                    scale_x_change = (int)(scale_x_change * 100) / 100f;
                    if (scale_x_change > scaleMax) {
                        scale_x_change = scaleMax;
                        // When the start scale already equals the limit, the frame returns before
                        // any state or minimap update.
                        if (scale_x == scaleMax)
                            return;
                    } else if (scale_x_change < scaleMin) {
                        scale_x_change = scaleMin;
                        if (scale_x == scaleMin)
                            return;
                    }

                    rect_transform.localScale = new Vector3(scale_x_change, scale_x_change, 1);
                    Vector2 rectTransform_PivotChange_V2 = new Vector2(rect_transform.pivot.x * Camera_main_targetTexture_width, rect_transform.pivot.y * Camera_main_targetTexture_height);
                    // The centre is re-projected about the pivot point by the ratio of new to old
                    // zoom; example: width 1080 and pivot.x 0.25 give 270, so centre.x 540 going
                    // from zoom 1 to 2 becomes (540 − 270) / 2 + 270 = 405.
                    SceneDataController.Instance.center_Larger = (SceneDataController.Instance.center_Larger - rectTransform_PivotChange_V2) / (scale_x_change / SceneDataController.Instance.background_size_times) + rectTransform_PivotChange_V2;

                    SceneDataController.Instance.background_size_times = scale_x_change;
                    //缩小时比较bound
                    if (old_scale_x > scale_x_change) {
                        // Only shrinking can expose an edge, so bounds are checked only when the
                        // scale went down.
                        CheckBound(scale_x);
                    }
                    old_scale_x = scale_x_change;
                    SetMinimapPosition();
                }
            } else {
                // Any frame without two touches rearms the baseline, so the next pinch measures
                // from fresh finger positions.
                if (!twoTouch_Begen)
                    twoTouch_Begen = true;

                if (Input.touchCount == 1) {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                        if (SceneDataController.Instance.background_size_times > 1) {
                            Vector2 delt_v2 = Input.GetTouch(0).deltaPosition;
                            MoveMethod(delt_v2);
                            // If the move leaves less than half the width visible beyond the
                            // centre on either side, it is undone and redone with only its
                            // vertical part; example: width 1080 and zoom 2 with centre.x 260
                            // gives 520 ≤ 540, so x is dropped. Half-sizes use integer division.
                            if ((SceneDataController.Instance.center_Larger.x) * SceneDataController.Instance.background_size_times <= Camera_main_targetTexture_width / 2 ||
                                (Camera_main_targetTexture_width - SceneDataController.Instance.center_Larger.x) * SceneDataController.Instance.background_size_times <= Camera_main_targetTexture_width / 2) {
                                MoveMethod(delt_v2 * -1);
                                delt_v2 = new Vector2(0, delt_v2.y);
                                MoveMethod(delt_v2);
                            }
                            // The same test vertically, removing the vertical part of whatever
                            // move the horizontal test left in place.
                            if ((SceneDataController.Instance.center_Larger.y) * SceneDataController.Instance.background_size_times <= Camera_main_targetTexture_height / 2 ||
                                (Camera_main_targetTexture_height - SceneDataController.Instance.center_Larger.y) * SceneDataController.Instance.background_size_times <= Camera_main_targetTexture_height / 2) {
                                MoveMethod(delt_v2 * -1);
                                delt_v2 = new Vector2(delt_v2.x, 0);
                                MoveMethod(delt_v2);
                            }
                        }
                    }
                }
            }
        }
    }

    private void ProductsController_callback_currentProduct(Transform obj) {
        HasProduct = obj == null ? false : true;
    }


    //scale以后修改到minimap位于正确位置
    IEnumerator _showMiniMap;
    public GameObject panal_Scale;
    /// <summary>
    /// Clears the floating-button flag, shows the minimap's grandparent for one second, then shows
    /// the zoom as a percentage for one second (2.25 shows "225%"), then sets the flag back.
    /// </summary>
    IEnumerator ShowMiniMap() {
        UIRoot.Instance.XuanfuAnNiuShow = false;
        minimap_WithSize.parent.parent.gameObject.SetActive(true);
        panal_Scale.SetActive(false);
        yield return new WaitForSeconds(1f);
        minimap_WithSize.parent.parent.gameObject.SetActive(false);
        int show_times = (int)(SceneDataController.Instance.background_size_times * 100);
        panal_Scale.GetComponentInChildren<Text>(true).text = show_times + "%";
        panal_Scale.SetActive(true);
        yield return new WaitForSeconds(1f);
        panal_Scale.SetActive(false);

        UIRoot.Instance.XuanfuAnNiuShow = true;
    }
    private void SetMinimapPosition() {
        // Restarting on every change keeps the minimap up while a gesture continues; the sequence
        // only runs to its end after changes stop.
        if (_showMiniMap != null)
            StopCoroutine(_showMiniMap);
        _showMiniMap = ShowMiniMap();
        StartCoroutine(_showMiniMap);
        // 设置小框大小
        float scale = 1f / SceneDataController.Instance.background_size_times;
        // The frame's scale is the inverse of the zoom, so zoom 2 gives a half-size frame.
        minimap_WithSize.localScale = new Vector3(scale, scale, scale);

        // 设置小框位置
        // 这里的正负号比较让我尴尬，最后只能是左下角放大一定倍数的值除以背景图缩小一定倍数的值是小框的偏移值
        Vector2 center_fake = SceneDataController.Instance.center_Larger;
        Vector2 delt = new Vector2(center_fake.x - Camera_main_targetTexture_width, center_fake.y - Camera_main_targetTexture_height);
        // 设置小框的坐标         这里的值指左下角放大多少倍           除以背景图缩小多少倍标识 （应确保minimap和主背景根据同一个倍数缩小）
        minimap_WithSize.localPosition = delt / minimap_shrink_size;
    }
    //缩小时如果背景图位置到了边界，就让背景图贴边
    private void CheckBound(float scale_x) {
        // When shrinking exposes an edge, the rect is moved so that edge meets the screen edge,
        // and the pivot is pinned there. If the pivot is already pinned to the opposite side, the
        // zoom resets to 1 instead, the whole photo centred.
        if (rect_transform.pivot.x != 0) {
            // Left edge: when centre.x times zoom is at most half the width, a move by that
            // difference (zero or negative) brings it back to exactly half; example: width 1080,
            // zoom 1.5, centre.x 300 gives 450, a move of −90 and centre.x 360.
            if (SceneDataController.Instance.center_Larger.x * SceneDataController.Instance.background_size_times <= Camera_main_targetTexture_width / 2) {
                if (rect_transform.pivot.x == 1) {
                    rect_transform.localScale = new Vector3(1, 1, 1);
                    ResetZoom();
                } else {
                    MoveMethod(new Vector2((SceneDataController.Instance.center_Larger.x) * SceneDataController.Instance.background_size_times - Camera_main_targetTexture_width / 2, 0));
                    SceneDataController.Instance.SetPivot(rect_transform, new Vector2(0, rect_transform.pivot.y));

                }
            }
        }
        if (rect_transform.pivot.y != 0) {
            if (SceneDataController.Instance.center_Larger.y * SceneDataController.Instance.background_size_times <= Camera_main_targetTexture_height / 2) {
                float pivotY = rect_transform.pivot.y;
                if (rect_transform.pivot.y == 1) {
                    rect_transform.localScale = new Vector3(1, 1, 1);
                    ResetZoom();
                } else {
                    MoveMethod(new Vector2(0, (SceneDataController.Instance.center_Larger.y) * SceneDataController.Instance.background_size_times - Camera_main_targetTexture_height / 2));
                    SceneDataController.Instance.SetPivot(rect_transform, new Vector2(rect_transform.pivot.x, 0));
                }
            }
        }

        // The right edge mirrors the left: the move is half the width minus the distance to the
        // right edge times zoom, and the pivot is pinned to 1.
        if (rect_transform.pivot.x != 1 &&
            (Camera_main_targetTexture_width - SceneDataController.Instance.center_Larger.x) * SceneDataController.Instance.background_size_times <= Camera_main_targetTexture_width / 2) {
            if (rect_transform.pivot.x == 0) {
                rect_transform.localScale = new Vector3(1, 1, 1);
                ResetZoom();
            } else {
                MoveMethod(new Vector2(Camera_main_targetTexture_width / 2 - (Camera_main_targetTexture_width - SceneDataController.Instance.center_Larger.x) * SceneDataController.Instance.background_size_times, 0));
                SceneDataController.Instance.SetPivot(rect_transform, new Vector2(1, rect_transform.pivot.y));
            }
        }
        if (rect_transform.pivot.y != 1 &&
            (Camera_main_targetTexture_height - SceneDataController.Instance.center_Larger.y) * SceneDataController.Instance.background_size_times <= Camera_main_targetTexture_height / 2) {
            if (rect_transform.pivot.y == 0) {
                rect_transform.localScale = new Vector3(1, 1, 1);
                ResetZoom();
            } else {
                MoveMethod(new Vector2(0, Camera_main_targetTexture_height / 2 - (Camera_main_targetTexture_height - SceneDataController.Instance.center_Larger.y) * SceneDataController.Instance.background_size_times));
                SceneDataController.Instance.SetPivot(rect_transform, new Vector2(rect_transform.pivot.x, 1));
            }
        }
    }

    //提取的方法
    private void MoveMethod(Vector2 v) {
        rect_transform.anchoredPosition += v;
        // The centre shifts opposite to the rect, divided by the zoom; example: a 100-pixel drag
        // at zoom 2 moves the centre 50 texture pixels back.
        SceneDataController.Instance.center_Larger -= v / SceneDataController.Instance.background_size_times;
        SetMinimapPosition();
    }

    // Back at scale 1: the zoom and centre follow, the whole photo centred about the pinned pivot.
    private void ResetZoom() {
        // Callers set localScale to 1 first, so the stored zoom matches the rect again.
        SceneDataController.Instance.background_size_times = 1;
        SceneDataController.Instance.center_Larger = new Vector2(Camera_main_targetTexture_width / 2, Camera_main_targetTexture_height / 2);
        SceneDataController.Instance.SetPivot(rect_transform, rect_transform.pivot);
    }

    bool twoTouch_Begen = true;
    private float scale_x = 1;
}
