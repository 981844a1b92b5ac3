/*
 * Lets the user pick placed products in a room scene and then move, lift, rotate, resize, copy,
 * delete or replace them. Mouse clicks choose the product and EasyTouch gestures edit it. Every
 * change of selection goes through the CurrentProduct setter, which swaps highlight and Rigidbody
 * state, rebuilds the height slider, floor marker, rotation gizmo, footprint corners and wall
 * offset, and then raises callback_currentProduct; that event attaches the gesture handlers while
 * something is selected and detaches them otherwise. Awake turns
 * SceneDataController.Instance.pointers into wall lines, and ground moves test the footprint
 * corners against them to snap a product to a wall and slide it along. Each finished edit creates
 * an undo/redo behaviour object whose lambdas reapply the old or new state, mostly by assigning
 * CurrentProduct null and then the object so the setter refreshes everything.
 */
using Paca.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
///<summary>
///产品控制器
///</summary>
public class ProductsController : MonoBehaviour
{
    /// <summary>
    /// The Range limits the inspector slider only; values assigned through AllBrightness reach
    /// SetAllBrightness without any clamping.
    /// </summary>
    [Range(0.1f, 2.8f)]
    public float allBrightness = 0;//全局亮度

    /// <summary>
    /// Assigning this property, unlike writing the field, re-applies brightness to every product in
    /// products through SetAllBrightness.
    /// </summary>
    public float AllBrightness
    {
        get { return allBrightness; }
        set
        {
            allBrightness = value;
            SetAllBrightness(allBrightness);
        }
    }
    /// <summary>
    /// When true, ground moves snap to and slide along walls, wall-mounted moves stop at floor and
    /// ceiling, and the height slider maximum comes from the room height; when false the slider
    /// maximum is a fixed 500.
    /// </summary>
    public bool use_Adsorb = true;
    /// <summary>
    /// Copied from productsType on each non-null selection; the swipe and twist handlers switch on
    /// it (0 ground, 1 wall, 2 raised, as the case labels in the swipe handler show).
    /// </summary>
    public int type;        //物品类型
    /// <summary>
    /// Selection held before the latest assignment, kept so a product flagged badModel can be
    /// destroyed once the selection moves off it.
    /// </summary>
    private Transform beforeProduct;
    public HighControllerSlider highControllerSlider;   //控制高度的slider
    private Transform Button_Showbuttons;                //重置摄像机位置的按钮

    /// <summary>
    /// The slider listener and the height undo lambdas read this field when they run, so they act
    /// on whatever is selected at that moment rather than at registration.
    /// </summary>
    private Transform currentProduct;               //正在操作的产品（暴露出来给inspector赋值）
    /// <summary>
    /// The setter runs its full sequence on every assignment, even for the same value, and most
    /// callers assign null first so the previous product is released and the gesture handlers are
    /// detached before the new one is taken up. Every product it receives must carry Rigidbody,
    /// ProductHighlightingController and ProductsInfo components, and the panels and buttons
    /// referenced here must be assigned.
    /// </summary>
    public Transform CurrentProduct
    {
        get { return currentProduct; }
        set
        {
            // A new selection starts unsnapped, so the next ground move tests the walls again
            // instead of sliding along a wall found for the previous product.
            adsorb = false;
            if (currentProduct != null)
            {
                // Only the selected product is left non-kinematic; the one being released is
                // frozen again.
                currentProduct.GetComponent<Rigidbody>().isKinematic = true;             //在物体被选中后更改属性应该变为true
                currentProduct.GetComponent<ProductHighlightingController>().HighlightingOff();     //更改高亮效果
            }

            beforeProduct = currentProduct;
            currentProduct = value;
            InitController(currentProduct);

            //选中了坏的模型，从别的物体到坏的模型销毁坏的模型
            if (beforeProduct && beforeProduct != currentProduct && beforeProduct.GetComponent<ProductsInfo>().badModel)            //坏的模型销毁
            {
                // Runs on any change away from a bad model, including a change to null.
                Destroy(beforeProduct.gameObject);
            }


            if (currentProduct != null)
            {
                currentProduct.GetComponent<Rigidbody>().isKinematic = false;           //该物体被选中后可在刚体组件中修改属性
                currentProduct.GetComponent<ProductHighlightingController>().HighlightingOn();     //更改高亮效果
            }

            // Raised after the new product is highlighted; the handler added in Start uses it to
            // attach or detach the gesture handlers.
            if (callback_currentProduct != null)
            {
                callback_currentProduct(currentProduct);
            }

            //添加用于选中高度的控制按钮
            if (highControllerSlider == null)
            {
                // Created once, under the product panel; pressing the slider clears execute so
                // one-finger moves and click selection pause, and releasing it restores them.
                highControllerSlider = HighControllerSlider.Show(panal_ProductsController.transform);
                highControllerSlider.AddPointDownListener(() => { execute = false; });
                highControllerSlider.AddPointUpListener(() => { execute = true; });
            }

            if (currentProduct != null)
            {
                // Maximum in slider units, which SetHigh multiplies by scale/100: room high over
                // scale times 100, minus the product height Size.z/10 scaled by Scale/100,
                // truncated to int. Example: high/scale of 2.8 gives 280, and Size.z 800 at Scale
                // 100 subtracts 80, leaving a maximum of 200.
                if (use_Adsorb)
                    highControllerSlider.SetMaxValue((int)(SceneDataController.Instance.high / SceneDataController.Instance.scale * 100 -
                        currentProduct.GetComponent<ProductsInfo>().productItemData.Size.z / 10 * (currentProduct.GetComponent<ProductsInfo>().productItemData.Scale / 100f)));  //这行应该放到选中物体设置里面
                else
                    highControllerSlider.SetMaxValue(500);

                // Only ground (0) and raised (2) products get the slider; wall products keep the
                // height their drag gives them.
                if (currentProduct.GetComponent<ProductsInfo>().productItemData.productsType == 0 || currentProduct.GetComponent<ProductsInfo>().productItemData.productsType == 2)
                    highControllerSlider.gameObject.SetActive(true);
                else
                    highControllerSlider.gameObject.SetActive(false);

                // The stored High is shown before the listener is attached.
                highControllerSlider.InitText(currentProduct.GetComponent<ProductsInfo>().productItemData.High);
                // The listener moves the product only while the slider is visible, then re-runs
                // the marker and rotation-gizmo follow functions so they track the new height.
                highControllerSlider.AddSliderListener((slidervalue) => {
                    if (highControllerSlider.gameObject.activeSelf)
                    {
                        SetHigh(currentProduct, slidervalue);
                        ShowHighController.Instance.ExecuteFollowFunction();
                        RotController.Instance.ExecuteFollowFunction();
                    }
                });
            }

            if (currentProduct != null)
            {
                // CurrentProduct_Size must be assigned after currentProduct, since its setter
                // reads the selected product's type, Scale and Width to build the footprint
                // corners and the wall offset.
                type = currentProduct.GetComponent<ProductsInfo>().productItemData.productsType;
                CurrentProduct_Size = CurrentProduct.GetComponent<ProductsInfo>().productItemData.Size;

                // Products whose type string is sku hide the custom-made button; any other value
                // shows it.
                if (currentProduct.GetComponent<ProductsInfo>().productItemData.type == "sku") //如果是sku就没有定制家功能
                    button_CustomMade.gameObject.SetActive(false);
                else
                    button_CustomMade.gameObject.SetActive(true);
                panal_ProductsController.SetActive(true);          //显示个性化面板

                // Looked up by name under UIRoot the first time a product is selected, then
                // reused.
                if (Button_Showbuttons == null)         //当放到任意的物体上后都清除摄像机重置的按钮
                {
                    Button_Showbuttons = UIRoot.Instance.transform.Find("Button_Showbuttons");
                }
                // Menu, undo and redo buttons are shown only when the menu is hidden; in that case
                // Button_Showbuttons is hidden and ClickToCancel is told the menu is open.
                if (!panel_Menu.activeSelf)
                {
                    panel_Menu.SetActive(true);
                    RevocationCantroller.Instance.revocationButton.gameObject.SetActive(true);
                    RevocationCantroller.Instance.recoverButton.gameObject.SetActive(true);
                    Button_Showbuttons.gameObject.SetActive(false);
                    EventSystem.current.GetComponent<ClickToCancel>().menu_show = true;
                }
                // Seeds the fallback position that the first sliding step after a wall snap can
                // return to.
                lastInRangePosition = CurrentProduct.position;
            }
            else                              //选中物体后如果放置在不能放置的地方，个性化面板就隐藏
            {
                panal_ProductsController.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 设置物体的高度（墙面物体不动，如同它的slider不显示）：高度slider的监听和高度的撤销/重做（对记录的物体）都用它
    /// </summary>
    public void SetHigh(Transform product, int slidervalue)
    {
        // Raised products (type 2) get pivot height = floor pointers[0].y + own height
        // Size.z*scale/1000 + slidervalue*scale/100, so the slider measures the gap under the
        // product. Example: Size.z 400 at scale 1 lifts the base 0.4 above the floor before the
        // slider height is added.
        if (product.GetComponent<ProductsInfo>().productItemData.productsType == 2)
        {
            product.transform.position = new Vector3(product.transform.position.x,
                product.GetComponent<ProductsInfo>().productItemData.Size.z * SceneDataController.Instance.scale / 1000 + slidervalue * SceneDataController.Instance.scale / 100 + SceneDataController.Instance.pointers[0].y,
            product.transform.position.z);
        }
        else if (product.GetComponent<ProductsInfo>().productItemData.productsType == 0)
        {
            // Ground products (type 0) sit at floor plus slider height only.
            product.transform.position = new Vector3(product.transform.position.x,
                 slidervalue * SceneDataController.Instance.scale / 100 + SceneDataController.Instance.pointers[0].y,
             product.transform.position.z);
        }
        // High is stored for every type, including wall products whose position this method leaves
        // unchanged; height undo and redo call this for products that are no longer the selection.
        product.GetComponent<ProductsInfo>().productItemData.High = slidervalue;
    }

    private Vector3 v_Up = Vector3.zero;
    /// <summary>
    /// Reassigns CurrentProduct.forward only when the direction actually changes, so repeated
    /// raycasts against the same wall do not re-orient the product.
    /// </summary>
    private Vector3 V_Up
    {
        get { return v_Up; }
        set
        {
            if (v_Up != value)
            {
                v_Up = value;
                CurrentProduct.forward = value;
            }

        }
    }

    private Vector3 currentProduct_Size;
    /// <summary>
    /// Setting a size rebuilds the four local footprint corners used by OutOfRange and OutOfHeight,
    /// and product_BackToCenterSize. Sizes are divided by 1000 and halved: for a ground product of
    /// Size (2000, 1000, 800) the corners are (±1, 0, ±0.5), x as width and y as depth on the floor
    /// plane. Wall products use x and z in the local XY plane; any other type leaves all four
    /// corners at the pivot and keeps the previous wall offset.
    /// </summary>
    public Vector3 CurrentProduct_Size
    {
        get
        {
            return currentProduct_Size;
        }
        set
        {
            product_points.Clear();                                                       //传递了新的值过来先清除数据，添加新的值
            currentProduct_Size = value;
            Vector3 point1 = Vector3.zero;
            Vector3 point2 = Vector3.zero;
            Vector3 point3 = Vector3.zero;
            Vector3 point4 = Vector3.zero;

            if (CurrentProduct.GetComponent<ProductsInfo>().productItemData.productsType == 0||
                CurrentProduct.GetComponent<ProductsInfo>().productItemData.productsType == 2)
            {
                point1 = new Vector3(currentProduct_Size.x, 0, currentProduct_Size.y) / 1000;
                point2 = new Vector3(currentProduct_Size.x, 0, currentProduct_Size.y * -1) / 1000;
                point3 = new Vector3(currentProduct_Size.x * -1, 0, currentProduct_Size.y * -1) / 1000;
                point4 = new Vector3(currentProduct_Size.x * -1, 0, currentProduct_Size.y) / 1000;
                // Distance from the wall line to the pivot after a snap: half the depth plus a
                // 0.05 gap, times scene scale and Scale/100. Example: Size.y 600, scale 1, Scale
                // 100 gives 0.3 + 0.05 = 0.35.
                product_BackToCenterSize = (currentProduct_Size.y / 1000 * 0.5f + 0.05f)
                    * SceneDataController.Instance.scale //1m
                    * (currentProduct.GetComponent<ProductsInfo>().productItemData.Scale / 100f)           //归一化,100为最大值
                    ;
            }
            else if (CurrentProduct.GetComponent<ProductsInfo>().productItemData.productsType == 1)
            {
                point1 = new Vector3(currentProduct_Size.x, currentProduct_Size.z, 0) / 1000;
                point2 = new Vector3(currentProduct_Size.x, currentProduct_Size.z * -1, 0) / 1000;
                point3 = new Vector3(currentProduct_Size.x * -1, currentProduct_Size.z * -1, 0) / 1000;
                point4 = new Vector3(currentProduct_Size.x * -1, currentProduct_Size.z, 0) / 1000;
                // For wall products the depth is Size.z, the gap is 0.01 and Width/100 also
                // applies. Example: Size.z 200, scale 1, Scale 100, Width 100 gives 0.1 + 0.01 =
                // 0.11.
                product_BackToCenterSize = (currentProduct_Size.z / 1000 * 0.5f + 0.01f)
                    * SceneDataController.Instance.scale //1m
                    * (currentProduct.GetComponent<ProductsInfo>().productItemData.Scale / 100f)           //归一化,100为最大值
                    * (currentProduct.GetComponent<ProductsInfo>().productItemData.Width / 100f)           //归一化,100为最大值
                    ;
            }

            product_points.Add(point1 * 0.5f);                                                           //把新的值添加过去
            product_points.Add(point2 * 0.5f);
            product_points.Add(point3 * 0.5f);
            product_points.Add(point4 * 0.5f);

        }
    }

    /// <summary>
    /// Written in this class only by the CurrentProduct_Size setter and read when a ground move
    /// snaps to a wall.
    /// </summary>
    public float product_BackToCenterSize;                                      //产品越出边界后还能保留的部分
    /// <summary>
    /// Set in Awake, so the last instance to wake replaces any earlier one.
    /// </summary>
    public static ProductsController Instance { get; protected set; }
    /// <summary>
    /// Placed products that SetAllBrightness updates and that delete, copy and clear keep in step;
    /// deleted products stay in the scene deactivated but leave this list.
    /// </summary>
    public List<Transform> products = new List<Transform>();
    public Transform old_product;                                                               //因为此物体较小，mouseUP版中有射线检测不到。old_product用于射中时替换  

    /// <summary>
    /// One entry per room edge, built in Awake in the same order as the pointers.
    /// </summary>
    public List<Wall_Line> wall_Lines = new List<Wall_Line>();
    /// <summary>
    /// Four entries once the size setter has run; TransformPoint turns them into world points, so
    /// the product's rotation and local scale also apply.
    /// </summary>
    private List<Vector3> product_points = new List<Vector3>();

    public Button button_Cancel;
    public Button button_Introduction;
    public Button button_Replace;
    public Button button_Copy;
    public Button button_Delete;
    public Button button_CustomMade;
    public Button button_Recommend;


    public GameObject panal_ProductIntroduce;
    public GameObject panel_Menu;                                               //物体操作菜单
    public GameObject panal_ProductsController;

    public Sprite defult_Sprite;
    public GameObject wangge;

    /// <summary>
    /// Hits on this mask are the products a click can select.
    /// </summary>
    public LayerMask objectLayer;                       //标注为ignore的图层，只有手势检测能碰到
    /// <summary>
    /// A click whose ray hits anything on this mask within 50 units selects nothing.
    /// </summary>
    public LayerMask jiaohuLayer;                       //标注为ignore的图层，只有手势检测能碰到
    /// <summary>
    /// Wall-mounted moves raycast against this mask to find the wall, and ground moves are reverted
    /// when their step crosses a collider on it.
    /// </summary>
    public LayerMask wallLayer;                         //标注为ignore的图层，只有手势检测能碰到
    public LayerMask GroundLayer;
    #region -------------------------物体移动二维变换--------------------------
    /// <summary>
    /// CreateProduct compares its layer argument with these masks to choose the orientation and
    /// which warning to show.
    /// </summary>
    public LayerMask layerMask_Ground;                                      //地面上点的碰撞体的tag
    public LayerMask layerMask_Wall;                                        //墙壁碰撞体的tag
    public LayerMask layerMask_Ceiling;                                     //天花板碰撞体的tag
    /// <summary>
    /// Points the rotation gizmo at the product and configures the floor marker and rotation gizmo:
    /// hidden for no product or a wall product, otherwise placed and kept following through the
    /// callbacks given here. The callbacks capture current and its data at selection time, so every
    /// selection must call this again, which the CurrentProduct setter does.
    /// </summary>
    public void InitController(Transform current)
    {
        RotController.Instance.target = current;

        if (current == null)
        {
            ShowHighController.Instance.InitPosition(false, null);
            RotController.Instance.InitPosition(false, null);
        }
        else
        {
            ProductItemData product = current.GetComponent<ProductsInfo>().productItemData;
            int type = product.productsType;
            if (type == 0 || type == 2)
            {
                // The marker sits 0.01 above the floor plane at pointers[0].y, directly under the
                // product's pivot.
                ShowHighController.Instance.InitPosition(true, (trans) => { trans.position = new Vector3(current.position.x, SceneDataController.Instance.pointers[0].y + 0.01f, current.position.z); });
                ShowHighController.Instance.FollowFunction((trans) => {
                    Transform target = current;
                    trans.position = new Vector3(current.position.x, SceneDataController.Instance.pointers[0].y + 0.01f, current.position.z);
                    LineRenderer line = trans.GetComponent<LineRenderer>();
                    // The vertical line and the inner ring appear only when the stored height
                    // exceeds 5 slider units; lower products show the marker alone.
                    if (product.High > 5)
                    {
                        line.enabled = true;
                        trans.Find("neiquan").gameObject.SetActive(true);
                        Vector3[] vec = new Vector3[2];
                        vec[0] = trans.position;
                        // For raised products the line ends at the product's base, its pivot minus
                        // its own height Size.z*scale/1000; ground products end at the pivot.
                        if (type == 0)
                            vec[1] = target.position;
                        else if (type == 2)
                            vec[1] = target.position - new Vector3(0, current.GetComponent<ProductsInfo>().productItemData.Size.z * SceneDataController.Instance.scale / 1000, 0);
                        line.SetPositions(vec);
                        line.widthMultiplier = 0.08f * SceneDataController.Instance.scale;
                        // Tiles the texture by length over width so its pattern keeps its
                        // proportions as the line grows. Example: a distance of 0.8 at width 0.08
                        // gives 10 repeats. The distance is measured to the pivot, not to vec[1].
                        line.material.SetTextureScale("_MainTex", new Vector2(Vector3.Distance(trans.position, target.position) / line.widthMultiplier, 1));
                    }
                    else
                    {
                        line.enabled = false;
                        trans.Find("neiquan").gameObject.SetActive(false);
                    }
                });
                ShowHighController.Instance.ExecuteFollowFunction();

                RotController.Instance.InitPosition(true, (trans) => {
                    float scale = CurrentProduct.GetComponent<ProductsInfo>().productItemData.Size.x;
                    // Width factor: Size.x under 1500 counts as 1.5, larger sizes as Size.x/1000,
                    // so 2400 gives 2.4.
                    scale = scale < 1500 ? 1.5f : scale / 1000;
                    // Gizmo scale grows with camera distance, product width and field of view over
                    // 60. Example: distance 4, factor 2, field of view 60 gives 0.3*4*2*1 = 2.4
                    // times originscale.
                    RotController.Instance.transform.localScale = 0.3f * RotController.Instance.originscale * Vector3.Distance(Camera.main.transform.position, CurrentProduct.position) * scale * Camera.main.fieldOfView / 60f;
                    if (type == 0)
                        trans.position = current.position;
                    else if (type == 2)
                        trans.position = current.position - new Vector3(0, current.GetComponent<ProductsInfo>().productItemData.Size.z * SceneDataController.Instance.scale / 1000, 0);
                });
                // Same placement as the init callback, repeated each time ExecuteFollowFunction
                // runs after a move.
                RotController.Instance.FollowFunction((trans) => {
                    float scale = CurrentProduct.GetComponent<ProductsInfo>().productItemData.Size.x;
                    scale = scale < 1500 ? 1.5f : scale / 1000;
                    RotController.Instance.transform.localScale = 0.3f * RotController.Instance.originscale * Vector3.Distance(Camera.main.transform.position, CurrentProduct.position) * scale * Camera.main.fieldOfView / 60f;
                    if (type == 0)
                        trans.position = current.position;
                    else if (type == 2)
                        trans.position = current.position - new Vector3(0, current.GetComponent<ProductsInfo>().productItemData.Size.z * SceneDataController.Instance.scale / 1000, 0);

                });
            }
            else if (type == 1)//墙面
            {
                // Wall products get neither a floor marker nor a rotation gizmo.
                ShowHighController.Instance.InitPosition(false, null);
                RotController.Instance.InitPosition(false, null);
            }
        }
    }
    #endregion
    /// <summary>
    /// Raised by the CurrentProduct setter with the new selection, which may be null.
    /// </summary>
    public event Action<Transform> callback_currentProduct;
    /// <summary>
    /// Cleared while two fingers are down or the height slider is pressed; one-finger moves and
    /// click selection wait for it to be true again.
    /// </summary>
    public bool execute = true;

    /// <summary>
    /// Builds wall_Lines from the room outline, joining each pointer to the next and the last back
    /// to the first through the modulo. Each line is stored as z = slope*x + b, or as x = b when
    /// both ends share x exactly. Example: (0,0,0) to (4,0,2) gives slope 0.5 and b 0.
    /// SceneDataController.Instance must exist before this Awake runs.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        List<Vector3> pointers = SceneDataController.Instance.pointers;
        for (int i = 0; i < pointers.Count; i++)
        {
            Wall_Line line = new Wall_Line();
            int j = (i + 1) % pointers.Count;
            if (pointers[i].x - pointers[j].x != 0)
            {
                line.Has_Slope = true;
                line.slope = (pointers[i].z - pointers[j].z) / (pointers[i].x - pointers[j].x);
                line.b = pointers[i].z - line.slope * pointers[i].x;
            }
            else
            {
                line.Has_Slope = false;
                line.b = pointers[i].x;
            }

            Vector3 v = pointers[j] - pointers[i];
            // Rotating the edge by -90 degrees about up gives its normal, so an edge along +x gets
            // +z. OutOfRange treats the negative side of this normal as outside, so the pointers
            // must be ordered so that each normal points into the room.
            Vector3 normal = (Quaternion.AngleAxis(-90, Vector3.up) * v).normalized;
            line.Normal = normal;
            line.anyPointer = pointers[i];
            line.anotherPointer = pointers[j];
            wall_Lines.Add(line);
        }
    }

    #region 物体的手势事件
    /// <summary>
    /// Attaches the product gesture handlers when obj is set and detaches them when it is null;
    /// removing a handler that is not attached does nothing, so repeated nulls are harmless.
    /// </summary>
    private void ProductsController_callback_currentProduct(Transform obj)
    {
        if(obj)
        { 
            Debug.Log("sss");
            // A selection refreshed with itself comes here again: the handlers are taken off
            // first, so each is on once.
            ProductsController_callback_currentProduct(null);
            EasyTouch.On_Swipe2Fingers += this.EasyTouch_On_Swipe2Fingers1;
            EasyTouch.On_TouchStart2Fingers += EasyTouch_On_TouchStart2Fingers;
            EasyTouch.On_TouchUp2Fingers += EasyTouch_On_TouchUp2Fingers;
            EasyTouch.On_Twist += this.On_Twist;
            EasyTouch.On_Swipe += EasyTouch_On_Swipe_move;
            EasyTouch.On_SwipeStart += EasyTouch_On_SwipeStart;
            EasyTouch.On_SwipeEnd += EasyTouch_On_SwipeEnd;
            EasyTouch.On_SwipeStart2Fingers += EasyTouch_On_SwipeStart2Fingers;
        }
        else
        {
            Debug.Log("cancle");
            EasyTouch.On_Swipe2Fingers -= this.EasyTouch_On_Swipe2Fingers1;
            EasyTouch.On_TouchStart2Fingers -= EasyTouch_On_TouchStart2Fingers;
            EasyTouch.On_TouchUp2Fingers -= EasyTouch_On_TouchUp2Fingers;
            EasyTouch.On_Twist -= this.On_Twist;
            EasyTouch.On_Swipe -= EasyTouch_On_Swipe_move;
            EasyTouch.On_SwipeStart -= EasyTouch_On_SwipeStart;
            EasyTouch.On_SwipeEnd -= EasyTouch_On_SwipeEnd;
            EasyTouch.On_SwipeStart2Fingers -= EasyTouch_On_SwipeStart2Fingers;
        }
    }
    /// <summary>
    /// 拖动的时候要把扭动拖动的Bool取消
    /// </summary>
    /// <param name="gesture"></param>
    private void EasyTouch_On_SwipeStart2Fingers(Gesture gesture)
    {
        // Stays off until EasyTouch_On_TouchUp2Fingers re-enables it.
        EasyTouch.SetEnableTwist(false);    //拖动的时候要把扭动拖动的Bool取消
    }
    /// <summary>
    /// 拖动或者扭动完成
    /// </summary>
    /// <param name="gesture"></param>
    private void EasyTouch_On_SwipeEnd(Gesture gesture)
    {
        // Ends a one-finger swipe: brings the menu back unless the pointer is over UI, hides
        // wangge, and records the move as an undo step.
        Debug.Log("end");
        if (!ZheDang.Instance.CheckGuiRaycastObjects()) //如果屏幕点到了UI，该面板不应该出现
        {
            //显示个性化面板
            panel_Menu.SetActive(true);
            RevocationCantroller.Instance.revocationButton.gameObject.SetActive(true);
            RevocationCantroller.Instance.recoverButton.gameObject.SetActive(true);
            //显示个性化面板
            panal_ProductsController.SetActive(true);
        }
        //关掉蒙版
        if (wangge && CurrentProduct)
        {
            wangge.SetActive(false);
        }
        #region 记录移动操作
        // A move step is recorded only for a plain drag: not one started over UI, and not one in
        // which a two-finger swipe or twist happened during the same touch. Undo and redo put the
        // product at the stored position and re-select it so the marker, gizmo, slider and
        // footprint follow.
        if (CurrentProduct && !swipewithUI && !has2swipe && !hasTwist)
        {
            //有选中物体
            MoveProductBehaviour moveProductBehaviour = new MoveProductBehaviour();
            moveProductBehaviour.Init(CurrentProduct, downPosition, CurrentProduct.position, (obj, oldposition, newposition) =>
            {
                //撤销的时候：还原物体位置到该动作执行前的位置
                obj.position = oldposition;
                CurrentProduct = null;
                CurrentProduct = obj;
            }, (obj, oldposition, newposition) =>
            {
                //重做的时候：将物体位置直接放到newposition
                obj.position = newposition;
                CurrentProduct = null;
                CurrentProduct = obj;
            });
        }
        #endregion
        // Cleared here so the next swipe is judged afresh by EasyTouch_On_SwipeStart.
        swipewithUI = false;
    }
    private void EasyTouch_On_SwipeStart(Gesture gesture)
    {
        Debug.Log("start");
        // A swipe that starts over UI is flagged and ignored by the move and end handlers, so
        // scrolling a list does not drag the product.
        if (ZheDang.Instance.CheckGuiRaycastObjects())              //goods的滚动不影响家的位置
        {
            swipewithUI = true;
            return;
        }

        if (wangge && CurrentProduct)
        {
            wangge.SetActive(true);
        }
        if (CurrentProduct)
        {
            // ismove keeps the release of this drag from counting as a click in Update;
            // downPosition is where the move's undo step will return.
            ismove = true;
            downPosition = CurrentProduct.position;
        }
    }
    private void EasyTouch_On_Swipe_move(Gesture gesture)
    {
        // Nothing moves while a UI swipe, twist or two-finger swipe owns the current touch.
        if (swipewithUI || hasTwist || has2swipe)
            return;
        //关掉菜单面板
        panel_Menu.SetActive(false);
        RevocationCantroller.Instance.revocationButton.gameObject.SetActive(false);
        RevocationCantroller.Instance.recoverButton.gameObject.SetActive(false);
        panal_ProductsController.SetActive(false);
        //滑动居家的位置
        if (CurrentProduct && execute)
        {

            // Checked on every move event, so a drag that passes over UI stops moving the product
            // while it is there.
            if (ZheDang.Instance.CheckGuiRaycastObjects() == true)              //goods的滚动不影响家的位置
                return;
            #region 产品移动操作
            // For wall products the ray goes from the camera through the product's own screen
            // point; when the wall it hits faces a new way, the product jumps to the hit point and
            // turns to face into that wall, which lets it pass onto an adjoining wall.
            if (type == 1)
            {
                Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(CurrentProduct.position));
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100, wallLayer))
                {
                    if (V_Up != hit.normal * -1)
                    {
                        V_Up = hit.normal * -1;
                        CurrentProduct.position = hit.point;
                    }

                }
            }

            // Ground moves use camera-relative axes flattened onto the floor, so dragging up the
            // screen pushes the product away from the camera.
            Vector3 v0_forward = Vector3.ProjectOnPlane(Camera.main.transform.forward, Vector3.up).normalized;
            Vector3 v0_Right = Vector3.Cross(Vector3.up, v0_forward).normalized;

            Vector3 v1_Up = Vector3.up;
            // Wall moves use the wall's horizontal direction, forward crossed with up, and world
            // up.
            Vector3 v1_Right = Vector3.Cross(CurrentProduct.forward, v1_Up).normalized;
            switch (type)
            {
                case 0://地面上的物体
                    GroundProductsMoveFunction(gesture.swipeVector, v0_forward, v0_Right);
                    break;
                case 1://挂在墙上的物体
                    WallProductsMoveFunction(gesture.swipeVector, v1_Right, v1_Up);
                    break;
                case 2://架高的物体
                    GroundProductsMoveFunction(gesture.swipeVector, v0_forward, v0_Right);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
    private void EasyTouch_On_TouchUp2Fingers(Gesture gesture)
    {
        // Releasing two fingers records what the gesture changed: a rotation step if a twist
        // happened and a height step if a two-finger swipe happened; both can be recorded for one
        // touch. The flags themselves are cleared later, when the last finger lifts.
        execute = true;
        EasyTouch.SetEnableTwist(true);              //手指抬起或拿出屏幕区域都会关闭扭动拖动，需要重新启用
        if (hasTwist && CurrentProduct)
        {
            //有选中物体
            RotateBehaviour rotateBehaviour = new RotateBehaviour();
            // Rotation undo and redo only set the rotation and do not re-select the product.
            rotateBehaviour.Init(CurrentProduct, this.oldrot, CurrentProduct.rotation, (obj, oldrot, newrot) =>
            {
                //撤销的时候：还原物体到该动作执行前的旋转
                obj.rotation = oldrot;
            }, (obj, oldrot, newrot) =>
            {
                //重做的时候：将物体旋转直接设为newrot
                obj.rotation = newrot;
            });
        }

        if (has2swipe && CurrentProduct)
        {
            //有选中物体
            HighChangedBehaviour highChangedBehaviour = new HighChangedBehaviour();
            // Height undo and redo go through highControllerSlider.SetSliderValue when the product
            // is still the selection, and through SetHigh otherwise.
            highChangedBehaviour.Init(CurrentProduct, oldhigh, CurrentProduct.GetComponent<ProductsInfo>().productItemData.High, (obj, _oldhigh, _newhigh) =>
            {
                //撤销的时候：还原到该动作执行前的高度
                if (obj == currentProduct) highControllerSlider.SetSliderValue(_oldhigh); else SetHigh(obj, _oldhigh);
            }, (obj, _oldhigh, _newhigh) =>
            {
                //重做的时候：直接设为新的高度
                if (obj == currentProduct) highControllerSlider.SetSliderValue(_newhigh); else SetHigh(obj, _newhigh);
            });
        }
    }
    private void EasyTouch_On_TouchStart2Fingers(Gesture gesture)
    {
        // Pauses one-finger moves and clicks, and snapshots rotation and height as the starting
        // values of the undo steps recorded on release.
        execute = false;

        if (CurrentProduct)
        {
            oldrot = CurrentProduct.rotation;
            oldhigh = CurrentProduct.GetComponent<ProductsInfo>().productItemData.High;
        }
    }
    private void On_Twist(Gesture gesture)
    {
        // Only attached while a product is selected, so CurrentProduct is set here. Ground and
        // raised products spin about their local up axis against the twist; wall products turn
        // about their local forward axis, which faces into the wall.
        Debug.Log("twwwwwwwwww");
        hasTwist = true;
        if (type == 0 || type == 2)
            CurrentProduct.Rotate(0, gesture.twistAngle * -1, 0);
        else if (type == 1)
            CurrentProduct.Rotate(0, 0, gesture.twistAngle);

    }
    private void EasyTouch_On_Swipe2Fingers1(Gesture gesture)
    {
        // The flag makes the one-finger handlers ignore the rest of this touch.
        has2swipe = true;
        Debug.Log("EasyTouch_On_Swipe2Fingers1");
        if (type == 1)
        {
            return;
        }
        Vector3 oldposition = CurrentProduct.position;


        if (highControllerSlider.gameObject.activeSelf)
        {
            // Accumulates twice the vertical finger delta and steps the slider by one unit
            // whenever the total reaches +1 or -1, then starts again from zero. Example: deltas of
            // 0.3 give 0.6 then 1.2, so the height rises by one on the second call. val is not
            // reset between gestures, so a remainder carries into the next one.
            val += gesture.deltaPosition.y*2;
            int high = highControllerSlider._Value;
            if (val >= 1f)
            { high += 1; val = 0; }
            else if (val <= -1f)
            {
                high -= 1; val = 0;
            }
            highControllerSlider.SetSliderValue(high);
            currentProduct.GetComponent<ProductsInfo>().productItemData.High = highControllerSlider._value;
        }
    }
    #endregion

    void Start()
    {
        // Start wires the menu buttons and adds the handlers that stay attached for the
        // controller's whole life: the selection callback and the four that track isotherplaying.
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        button_Cancel.onClick.AddListener(Button_Cancel);
        button_Introduction.onClick.AddListener(Button_Introduction);
        button_Replace.onClick.AddListener(Button_Replace);
        button_Copy.onClick.AddListener(Button_Copy);
        button_Delete.onClick.AddListener(Button_Delete);
        button_CustomMade.onClick.AddListener(CustomMadeOnButtonClick);
        button_Recommend.onClick.AddListener(ShowPropertyController);
        callback_currentProduct += ProductsController_callback_currentProduct;
        EasyTouch.On_SwipeStart += EasyTouch_On_SwipeStart1;//开始拖拽的时候设置一个值，在后面判断是否开始进行
        EasyTouch.On_Pinch += EasyTouch_On_Pinch1;
        EasyTouch.On_SwipeStart2Fingers += EasyTouch_On_SwipeStart2Fingers1;
        EasyTouch.On_TouchUp += EasyTouch_On_TouchUp1;
    }

    private void EasyTouch_On_TouchUp1(Gesture gesture)
    {
        // A count of one is taken as the last finger lifting; the per-touch flags then clear so
        // the next touch starts fresh.
        if (EasyTouch.GetTouchCount() == 1)
        {
            Debug.Log("最后一个手指离开");
            isotherplaying = false;
            hasTwist = false;
            has2swipe = false;
        }
    }

    /// <summary>
    /// Any one-finger swipe, two-finger swipe or pinch marks the touch as a gesture, so Update does
    /// not treat its release as a click.
    /// </summary>
    private void EasyTouch_On_SwipeStart2Fingers1(Gesture gesture)
    {
        Debug.Log("SwipeStart2Fingers");
        isotherplaying = true;
    }

    private void EasyTouch_On_Pinch1(Gesture gesture)
    {
        Debug.Log("On_Pinch1");
        isotherplaying = true;
    }

    private void EasyTouch_On_SwipeStart1(Gesture gesture)
    {
        Debug.Log("SwipeStart");
        isotherplaying = true;
    }

    /// <summary>
    ///在家具推荐上点击弹出小窗口
    /// </summary>
    private void ShowPropertyController()
    {
        // Opens the property editor for the selected product and wires its sliders. x, y and z are
        // base scale factors with the current percentages divided out, so localScale = base *
        // Scale/100 * dimension/100, with Length on x, Heigth on y and Width on z. Example:
        // localScale.x 1.5 at Scale 100 and Length 150 gives x = 1; a Scale of 80 then sets
        // localScale.x to 1 * 1.5 * 0.8 = 1.2. A stored percentage of zero makes the matching
        // factor infinite.
        ProductItemData productItemData = currentProduct.GetComponent<ProductsInfo>().productItemData;
        panal_ProductsController.SetActive(false);
        PropertyControllerClick clickPanel = PropertyControllerClick.Show(UIRoot.Instance.Center);
        PropertyController propertyController = PropertyController.Show(UIRoot.Instance.Center);
        // Two panels are shown: a click catcher and the editor itself. The catcher's callback
        // closes the editor and brings the product panel back.
        clickPanel.AddCallback(() => {
            panal_ProductsController.SetActive(true);
            Destroy(propertyController.gameObject);
        });

        propertyController.InitValue(productItemData.Scale, productItemData.Length, productItemData.Width, productItemData.Heigth, productItemData.Brightness);
        propertyController.SetPanelToggle(productItemData.third_classify == "byrs_cl");

        float _scale = productItemData.Scale / 100f;
        float _length = productItemData.Length / 100f;
        float _width = productItemData.Width / 100f;
        float _heigth = productItemData.Heigth / 100f;

        float x = currentProduct.localScale.x / _scale / _length;
        float y = currentProduct.localScale.y / _scale / _heigth;
        float z = currentProduct.localScale.z / _scale / _width;


        propertyController.AddScaleListener(value =>
        {
            // Each live listener re-assigns CurrentProduct_Size so the footprint corners and wall
            // offset are rebuilt while the product is resized.
            CurrentProduct_Size = currentProduct.GetComponent<ProductsInfo>().productItemData.Size;
            currentProduct.localScale = new Vector3(x * productItemData.Length / 100 * value / 100, y * productItemData.Heigth / 100 * value / 100, z * productItemData.Width / 100 * value / 100);
            productItemData.Scale = (int)value;
        });
        propertyController.AddLengthListener(value =>
        {
            CurrentProduct_Size = currentProduct.GetComponent<ProductsInfo>().productItemData.Size;
            // Changing one dimension rescales only its own axis, keeping the current Scale
            // percentage.
            currentProduct.localScale = new Vector3(x * productItemData.Scale / 100 * value / 100, currentProduct.localScale.y, currentProduct.localScale.z);
            productItemData.Length = (int)value;
        });
        propertyController.AddWidthListener(value =>
        {
            CurrentProduct_Size = currentProduct.GetComponent<ProductsInfo>().productItemData.Size;
            currentProduct.localScale = new Vector3(currentProduct.localScale.x, currentProduct.localScale.y, z * productItemData.Scale / 100 * value / 100);
            productItemData.Width = (int)value;
        });
        propertyController.AddHeigthListener(value =>
        {
            CurrentProduct_Size = currentProduct.GetComponent<ProductsInfo>().productItemData.Size;
            currentProduct.localScale = new Vector3(currentProduct.localScale.x, y * productItemData.Scale / 100 * value / 100, currentProduct.localScale.z);
            productItemData.Heigth = (int)value;
        });
        propertyController.AddBrightnessListener(value =>
        {
            // Brightness is applied to every CreateModel below the product, then stored.
            CreateModel[] models = currentProduct.GetComponentsInChildren<CreateModel>();
            foreach (var item in models)
            {
                item.SetBrightness((int)value);
            }
            productItemData.Brightness = (int)value;
        });

        // The Changed listeners receive the start and end values of an edit and record an undo
        // step; undo and redo rebuild the scale from the same base factors captured when the
        // editor opened.
        propertyController.AddScaleChangedListener((oldval, newval) =>
        {
            ScaleChangedBehaviour scaleChangedBehaviour = new ScaleChangedBehaviour();
            scaleChangedBehaviour.Init(CurrentProduct, oldval, newval, (obj, oval, nval) =>
            {
                obj.localScale = new Vector3(x * productItemData.Length / 100 * oval / 100, y * productItemData.Heigth / 100 * oval / 100, z * productItemData.Width / 100 * oval / 100);
                productItemData.Scale = oval;
            }, (obj, oval, nval) =>
            {
                obj.localScale = new Vector3(x * productItemData.Length / 100 * nval / 100, y * productItemData.Heigth / 100 * nval / 100, z * productItemData.Width / 100 * nval / 100);
                productItemData.Scale = nval;
            }, "调整缩放操作");
        });
        propertyController.AddLenghtChangedListener((oldval, newval) =>
        {
            ScaleChangedBehaviour scaleChangedBehaviour = new ScaleChangedBehaviour();
            scaleChangedBehaviour.Init(CurrentProduct, oldval, newval, (obj, oval, nval) =>
            {
                obj.localScale = new Vector3(x * productItemData.Scale / 100 * oval / 100, obj.localScale.y, obj.localScale.z);
                productItemData.Length = oval;
            }, (obj, oval, nval) =>
            {
                obj.localScale = new Vector3(x * productItemData.Scale / 100 * nval / 100, obj.localScale.y, obj.localScale.z);
                productItemData.Length = nval;
            }, "长度缩放操作");
        });
        propertyController.AddWidthChangedListener((oldval, newval) =>
        {
            ScaleChangedBehaviour scaleChangedBehaviour = new ScaleChangedBehaviour();
            scaleChangedBehaviour.Init(CurrentProduct, oldval, newval, (obj, oval, nval) =>
            {
                obj.localScale = new Vector3(obj.localScale.x, obj.localScale.y, z * productItemData.Scale / 100 * oval / 100);
                productItemData.Width = oval;
            }, (obj, oval, nval) =>
            {
                obj.localScale = new Vector3(obj.localScale.x, obj.localScale.y, z * productItemData.Scale / 100 * nval / 100);
                productItemData.Width = nval;
            }, "宽度缩放操作");
        });
        propertyController.AddHeigthChangedListener((oldval, newval) =>
        {
            ScaleChangedBehaviour scaleChangedBehaviour = new ScaleChangedBehaviour();
            scaleChangedBehaviour.Init(CurrentProduct, oldval, newval, (obj, oval, nval) =>
            {
                obj.localScale = new Vector3(obj.localScale.x, y * productItemData.Scale / 100 * oval / 100, obj.localScale.z);
                productItemData.Heigth = oval;
            }, (obj, oval, nval) =>
            {
                obj.localScale = new Vector3(obj.localScale.x, y * productItemData.Scale / 100 * nval / 100, obj.localScale.z);
                productItemData.Heigth = nval;
            }, "高度缩放操作");
        });
        // Brightness steps reuse ScaleChangedBehaviour with their own label.
        propertyController.AddBrightnessChangedListener((oldval, newval) =>
        {
            ScaleChangedBehaviour scaleChangedBehaviour = new ScaleChangedBehaviour();
            scaleChangedBehaviour.Init(CurrentProduct, oldval, newval, (obj, oval, nval) =>
            {
                CreateModel[] models = obj.GetComponentsInChildren<CreateModel>();
                foreach (var item in models)
                {
                    item.SetBrightness(oval);
                }
                productItemData.Brightness = oval;
            }, (obj, oval, nval) =>
            {
                CreateModel[] models = obj.GetComponentsInChildren<CreateModel>();
                foreach (var item in models)
                {
                    item.SetBrightness(nval);
                }
                productItemData.Brightness = nval;
            }, "亮度调节操作");
        });//亮度调节操作
    }


    /// <summary>
    /// Shifts every product's brightness by 30 per unit that scale differs from the product's
    /// curbrightnessScale, starting from curBrightness. Example: curBrightness 50,
    /// curbrightnessScale 1, scale 1.5 gives 65. The baseline fields are read but not written here,
    /// so repeated calls do not add up.
    /// </summary>
    void SetAllBrightness(float scale)
    {
        foreach (var item in products)
        {
            ProductItemData product = item.GetComponent<ProductsInfo>().productItemData;
            int brightness = 0;
            float addBrightness = (scale - product.curbrightnessScale) * 30;
            float _temp = product.curBrightness + addBrightness;
            // The cast truncates toward zero before clamping to 0..100, so 64.9 becomes 64 and
            // -0.5 becomes 0.
            brightness = (int)_temp > 100 ? 100 : (int)_temp;
            brightness = brightness < 0 ? 0 : brightness;
            CreateModel[] models = item.GetComponentsInChildren<CreateModel>();
            foreach (var model in models)
            {
                model.SetBrightness(brightness);
            }
            product.Brightness = brightness;
        }
    }

    #region 点击个性化菜单按钮
    //替换
    private RelatedGoods RecommendOnButtonClick()
    {
        // Shows related goods for ModelPool.Instance.theFirstProduct, which Button_Introduction
        // sets before calling this.
        var goods = RelatedGoods.Show(UIRoot.Instance.Center, ModelPool.Instance.theFirstProduct.GetComponent<ProductsInfo>().productItemData.id,
          ModelPool.Instance.theFirstProduct.GetComponent<ProductsInfo>().productItemData.third_classify);
        EventManager.Instance.RegisterEvent(EventKey.OnRelatedGoodstItemSelect, obj =>
        {
            ProductItem selectItem = (ProductItem)obj;
            if (selectItem == null)
                return;
            // The chosen item is placed 0.5 from the first product in a random direction; its
            // stored position holds x and z times 1000 in the first two slots and the height times
            // 1000 in the third.
            var r = GetCirclePoint(0.5f);
            Vector3 position = new Vector3((ModelPool.Instance.theFirstProduct.position.x + r.x) * 1000, (ModelPool.Instance.theFirstProduct.position.z + r.y) * 1000, ModelPool.Instance.theFirstProduct.position.y * 1000);
            selectItem.productItemData.model_Position = position;

            // The data is cloned before it is handed to the model pool, and the clone is added
            // once its info has been fetched.
            ProductItemData newproductItemData = (selectItem.productItemData).Clone();
            ModelPool.Instance.CreateBlueBox(newproductItemData);
            ResourceTool.Create(("getinfo_" + selectItem.productItemData.id)).GetProductInfo(selectItem.productItemData,() =>
                {
                    ModelPool.Instance.AddDaata(newproductItemData);
                }
            );
            // Closes the relatedGoods panel stored by Button_Introduction once an item is chosen.
            Destroy(relatedGoods.gameObject);
        });
        return goods;
    }
    private void CustomMadeOnButtonClick()
    {
        // Opens the web view for the custom-made page with no data.
        OpenHtml("http://www.baidu.com", String.Empty);
    }
    #endregion

    #region 物体移动相关

    private void OnDestroy()
    {
        // The gesture events are static, so this controller's handlers leave them with it.
        ProductsController_callback_currentProduct(null);
        EasyTouch.On_SwipeStart -= EasyTouch_On_SwipeStart1;
        EasyTouch.On_Pinch -= EasyTouch_On_Pinch1;
        EasyTouch.On_SwipeStart2Fingers -= EasyTouch_On_SwipeStart2Fingers1;
        EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp1;
    }
    #region mouse for editiior
    // The release frame's last TouchUp clears isotherplaying, before or after Update reads the
    // release, so the release is judged by the gestures as the frame before left them.
    private bool wasotherplaying;
    void LateUpdate() { wasotherplaying = isotherplaying; }
    void Update()
    {
        // A new press clears ismove, which a swipe start sets again, so only a release with no
        // swipe since the press can select.
        if (Input.GetMouseButtonDown(0))
        {
            ismove = false;
        }
        // Selection happens on release, and only if the pointer is not over UI, no slider press or
        // two-finger touch is active, and no gesture was running as of the previous frame.
        if (Input.GetMouseButtonUp(0) && !ZheDang.Instance.CheckGuiRaycastObjects() && execute && !ismove && !wasotherplaying)
        {
            // The mouse position is converted by SceneDataController before the ray is cast, which
            // reaches 50 units.
            Vector2 screenPosition = SceneDataController.Instance.ScreenVectorChange((Vector2)Input.mousePosition);
            Ray ray = Camera.main.ScreenPointToRay(screenPosition);
            RaycastHit[] hits;
            RaycastHit hit;
            hits = Physics.RaycastAll(ray, 50, objectLayer);
            if (hits.Length > 0)
            {
                if (!Physics.Raycast(ray, 50, jiaohuLayer))
                {
                    // Repeated clicks that hit the same number of products cycle through them:
                    // with three hits the index goes 0, 1, 2, 0 on successive clicks, and a
                    // different hit count restarts at 0. RaycastAll returns hits in no guaranteed
                    // order, so the cycle follows the array, not distance.
                    if (hits.Length == chooseLenth)
                    {
                        chooseCount++;
                        chooseCount %= chooseLenth;
                    }
                    else
                    {
                        chooseCount = 0;
                        chooseLenth = hits.Length;
                    }

                    Transform newProduct = hits[chooseCount].transform;
                    // Clicking the current product again does nothing; otherwise the new product
                    // is selected and recorded as an undo step that swaps back.
                    if (CurrentProduct == null || newProduct != CurrentProduct)    //如果射线射到并且射中的物体与当前选中物体不同
                    {
                        Transform oldProduct = CurrentProduct;
                        CurrentProduct = null;
                        CurrentProduct = newProduct.transform;
                        SelectBehaviour selectBehaviour = new SelectBehaviour();
                        selectBehaviour.Init(oldProduct, CurrentProduct, (Transform oldSelection, Transform newSelection) =>
                        {
                            CurrentProduct = null;
                            CurrentProduct = oldSelection;
                        }, (Transform oldSelection, Transform newSelection) =>
                        {
                            CurrentProduct = null;
                            CurrentProduct = newSelection;
                        });
                    }
                }
            }
        }
    }
    #endregion
    #region -------------------------物体移动二维变换--------------------------
    void WallProductsMoveFunction(Vector2 inputVec, Vector3 v1_Right, Vector3 v1_Up)
    {
        Vector3 oldPosition = CurrentProduct.position;
        // Moves in the wall's plane by the swipe times scale*0.003, with the horizontal axis
        // negated. Example: a swipe of (100, 0) at scale 1 moves 0.3 along -v1_Right.
        Vector3 moveOffset = ((inputVec.x * v1_Right * -1) + (inputVec.y * v1_Up)) * SceneDataController.Instance.scale * 0.003f;
        CurrentProduct.position += moveOffset;

        int upOrdown = 0;                                                             //用于判断物体是否是高于天花板还是低于地面
        if (use_Adsorb == true)
        {
            // If a corner passes the ceiling or floor, only a move that pushes further out is
            // undone, so a product already past either limit can still be brought back.
            if (OutOfHeight(ref upOrdown))
            {
                if ((upOrdown == 0 && inputVec.y < 0) || (upOrdown == 1 && inputVec.y > 0))
                {

                    CurrentProduct.position = oldPosition;                                    //还原该移动，不可越过天花板地面
                }
            }
        }
    }

    void GroundProductsMoveFunction(Vector2 inputVec, Vector3 v0_forward, Vector3 v0_Right)
    {
        // Pose before this step, restored whenever the step is rejected below.
        old_Position = currentProduct.position;                                       //用于记录当前物体位置/旋转
        old_Rotatin = currentProduct.rotation;

        // Example: a swipe of (0, 100) at scale 1 moves 0.3 along the camera's floor-projected
        // forward.
        Vector3 moveOffset = ((inputVec.x * v0_Right) + (inputVec.y * v0_forward)) * SceneDataController.Instance.scale * 0.003f;          //获得当前移动的相对值

        if (use_Adsorb == true)
        {
            if (adsorb == false)                                                      //物体处于未和墙壁接触的情况
            {
                // The wall test runs on the pose before this step's offset is added, so contact is
                // found on the step after the footprint crossed a wall.
                if (OutOfRange(out line_index))                                       //当物体在移动时碰撞到墙面
                {
                    Debug.Log("out-------------------");
                    adsorb = true;
                    CurrentProduct.forward = wall_Lines[line_index].Normal * -1;               //找到穿墙的那条墙，让正面面向墙壁有美观
                    float x = 0;
                    float z = 0;
                    if (wall_Lines[line_index].Has_Slope)                                     // 存在斜率，方程为z = k * x + b
                    {
                        if (wall_Lines[line_index].slope == 0)
                        {
                            x = CurrentProduct.position.x;
                            z = wall_Lines[line_index].b;
                        }
                        else
                        {
                            // Foot of the perpendicular from the pivot to z = slope*x + b.
                            // Example: slope 1, b 0, pivot at x 2, z 0 gives x = (0 - 0 - 2)/(-1 -
                            // 1) = 1 and z = 1.
                            x = (wall_Lines[line_index].b - CurrentProduct.position.z - CurrentProduct.position.x / wall_Lines[line_index].slope)                 //通过物体位置和物体位置垂线相交获得中点
                                         / (-1 / wall_Lines[line_index].slope - wall_Lines[line_index].slope);
                            z = x * wall_Lines[line_index].slope + wall_Lines[line_index].b;
                        }
                    }
                    else
                    {
                        x = wall_Lines[line_index].b;                                           //相反。。。。
                        z = CurrentProduct.position.z;
                    }
                    // wallPoint keeps the current height; adding the offset along the inward
                    // normal leaves the pivot product_BackToCenterSize inside the wall line.
                    var wallPoint = new Vector3(x, CurrentProduct.position.y, z);

                    CurrentProduct.position = wallPoint + product_BackToCenterSize * wall_Lines[line_index].Normal;  //物体碰撞到墙面后将射线作为锚点，添加高度作为物体在该位置的三维坐标
                    Debug.Log("product_BackToCenterSize:" + product_BackToCenterSize);
                    #region 还原被点击洞洞物体的情况

                    int checkIndex;
                    // After snapping, the footprint may still cross another wall, for example in a
                    // corner. The whole step is then undone, and firstComein makes the next
                    // adsorbed step start from lastInRangePosition.
                    if (OutOfRange(out checkIndex))
                    {
                        Debug.Log("huifu");
                        CurrentProduct.position = old_Position;  
                        CurrentProduct.rotation = old_Rotatin;         //出现了越界回退一步的话，则最终结果还原到点击位置
                        firstComein = true;                                        //因为退了一步，就要再次因为穿墙反弹一次，实际上退了一步穿墙是必然行为
                    }
                    else
                    {
                        firstComein = false;
                    }
                    // The snap takes the place of this step's offset, which is not applied.
                    return;
                    #endregion

                }
                // Updated on every free step whose footprint tested inside all walls, before the
                // offset is added.
                lastInRangePosition = CurrentProduct.position;
            }
            else
            {
                // Restoring lastInRangePosition once keeps the first
                // sliding step from starting at a reverted or overlapping spot.
                if (firstComein)
                {
                    CurrentProduct.position = lastInRangePosition;
                    firstComein = false;
                }
                // A step pointing toward the wall or along it (dot with the inward normal below
                // 0.1) is projected onto the wall's direction so the product slides. Example:
                // normal (0,0,1) and offset (0.3,0,-0.3) give a dot of about -0.71, and the offset
                // becomes (0.3,0,0) along an x-aligned wall.
                if (Vector3.Dot(moveOffset.normalized, wall_Lines[line_index].Normal) < 0.1f)
                {
                    Vector3 wall_Normal = wall_Lines[line_index].anotherPointer - wall_Lines[line_index].anyPointer;             //求出当前墙面的方向
                    moveOffset = Vector3.Project(moveOffset, wall_Normal);                                       //将物体的移动方向按墙壁方向映射滑行
                }
                else
                {
                    // A step leaving the wall is applied unprojected; the snapped state ends only
                    // once the footprint is back inside every wall.
                    int leaveIndex;
                    if (!OutOfRange(out leaveIndex))                        //碰撞结束后再走过去会使表情归一，要不再走过去会卡墙壁一下
                    {
                        adsorb = false;
                        firstComein = true;
                    }
                }
            }
        }
        CurrentProduct.position += moveOffset;

        Vector3 newposition = currentProduct.position;
        // Both the path from the old to the new pivot and, while sliding, the final footprint are
        // checked; either can undo the step.
        Vector3 direction = (newposition - old_Position).normalized;
        float length = (newposition - old_Position).magnitude;
        if (Physics.Raycast(old_Position, direction, length, wallLayer))                //条件不同运动方式不用。本条件对直接向家内移动起作用，能防止物体离开后反弹
        {
            CurrentProduct.position = old_Position;
        }
        // line_index still holds the wall found at the snap while adsorb is true; on steps where
        // adsorb is false OutOfRange may write -1 into it, and the && stops before it is read.
        int slideIndex;
        if (adsorb == true && Vector3.Dot(moveOffset.normalized, wall_Lines[line_index].Normal) < 0.1f && OutOfRange(out slideIndex))               //本条件在沿家内进行移动起作用，防止物体离开后反弹
        {
            CurrentProduct.position = old_Position;
        }
        // The marker and rotation gizmo follow the final position, whether or not the step was
        // reverted.
        ShowHighController.Instance.ExecuteFollowFunction();
        RotController.Instance.ExecuteFollowFunction();

    }

    /// <summary>
    /// Reports the first footprint corner that lies on the outer side of any wall, with that wall's
    /// index; corners are checked in order and, for each, walls in order. Each wall is taken as an
    /// unbounded line through anyPointer with its inward Normal. With no corners it returns false
    /// and -1.
    /// </summary>
    bool OutOfRange(out int line_index)                                  //判定是否产生碰撞的要素
    {
        for (int i = 0; i < product_points.Count; i++)
        {
            for (int j = 0; j < wall_Lines.Count; j++)
            {
                // TransformPoint applies the product's position, rotation and local scale, so
                // resizing changes the tested corners too.
                Vector3 corner = CurrentProduct.TransformPoint(product_points[i]);       //测试用点
                Vector3 wallToCorner = corner - wall_Lines[j].anyPointer;                      //计算测试点位置向量
                Vector3 normal = wall_Lines[j].Normal;                               //计算测试墙垂线
                if (Vector3.Dot(normal, wallToCorner) < 0)                               //判定哪个墙壁发生碰撞
                {
                    line_index = j;                                                   //返回碰撞的被墙壁位置
                    return true;
                }
                else
                {
                    continue;
                }
            }
        }
        line_index = -1;                                                              //不碰撞时返回初始值-1，便于后续判断
        return false;
    }

    /// <summary>
    /// Checks footprint corners against the floor at pointers[0].y and the ceiling at that plus
    /// high; the first corner outside sets upOrdown to 1 for above or 0 for below. When nothing is
    /// outside, upOrdown is left as passed in. For wall products the corners lie in the local XY
    /// plane, so their height spread comes from Size.z.
    /// </summary>
    bool OutOfHeight(ref int upOrdown)
    {
        for (int i = 0; i < product_points.Count; i++)
        {
            Vector3 corner = CurrentProduct.TransformPoint(product_points[i]);           //三维空间下当前位置
            float high = SceneDataController.Instance.high;
            float pointer_y = SceneDataController.Instance.pointers[0].y;
            if (corner.y > high + pointer_y)
            {
                upOrdown = 1;
                return true;
            }
            if (corner.y < pointer_y)
            {
                upOrdown = 0;
                return true;
            }
        }
        return false;
    }

    #endregion

    #endregion

    #region 个性化菜单按钮的相应操作

    //删除选中的物体
    private void Button_Delete()
    {
        // Deleting deactivates the product rather than destroying it, so undo can reactivate,
        // re-add and re-select it, and redo hides it again. The undo step is created before the
        // product is removed and deselected, while CurrentProduct still refers to it.
        if (CurrentProduct != null)
        {
            DeleteBehaviour delbehaviour = new DeleteBehaviour();
            delbehaviour.Init(CurrentProduct, (obj) =>
            {
                obj.gameObject.SetActive(true);
                CurrentProduct = null;
                CurrentProduct = obj;
                products.Add(obj);
            }, (obj) =>
            {
                obj.gameObject.SetActive(false);
                CurrentProduct = null;
                products.Remove(obj);
            });
            products.Remove(CurrentProduct);
            CurrentProduct.gameObject.SetActive(false);
            CurrentProduct = null;
        }
    }
    //复制
    public void Button_Copy()
    {
        // The copy is an Instantiate clone at the same pose; its uid comes from the current time
        // and also becomes its name. The copy becomes the selection and joins products; undo hides
        // it and deselects, while redo shows it again without selecting it.
        GameObject copy = Instantiate(CurrentProduct.gameObject);
        int type = copy.GetComponent<ProductsInfo>().productItemData.productsType;
        copy.GetComponent<ProductsInfo>().productItemData.uid = PacaUtils.ConvertDateTimeInt(DateTime.Now);
        copy.name = copy.GetComponent<ProductsInfo>().productItemData.uid.ToString();
        CurrentProduct = null;
        CurrentProduct = copy.transform;
        products.Add(copy.transform);
        CopyBehaviour copybehaviour = new CopyBehaviour();
        copybehaviour.Init(CurrentProduct, (obj) =>
        {
            obj.gameObject.SetActive(false);
            CurrentProduct = null;
            products.Remove(obj);
        }, (obj) =>
        {
            obj.gameObject.SetActive(true);
            products.Add(obj);
        });
    }

    /// <summary>
    /// AR场景下复制选中的物体，克隆出的物体放在原物体周围的随机位置
    /// </summary>
    public void Button_CopyAR()
    {

        // Works like Button_Copy, except that the copy is moved to a random point 0.5 from the
        // original on the horizontal plane. The offset is read from the original before
        // deselecting, and the copy is moved before it is selected, so the setter records the new
        // spot as lastInRangePosition.
        GameObject copy = Instantiate(CurrentProduct.gameObject);
        copy.GetComponent<ProductsInfo>().productItemData.uid = PacaUtils.ConvertDateTimeInt(DateTime.Now);
        copy.name = copy.GetComponent<ProductsInfo>().productItemData.uid.ToString();
        var r = GetCirclePoint(0.5f);
        Vector3 position = CurrentProduct.transform.position + new Vector3(r.x, 0, r.y);
        CurrentProduct = null;
        copy.transform.position = position;
        CurrentProduct = copy.transform;
        products.Add(copy.transform);
        CopyBehaviour copybehaviour = new CopyBehaviour();
        copybehaviour.Init(CurrentProduct, (obj) =>
        {
            obj.gameObject.SetActive(false);
            CurrentProduct = null;
            products.Remove(obj);
        }, (obj) =>
        {
            obj.gameObject.SetActive(true);
            products.Add(obj);
        });
    }

    //生成半径m_Radius的圆上的随机点
    public Vector2 GetCirclePoint(float m_Radius)
    {
        // The angle is uniform in [0, 2π), and the point is returned as (x, z) on the floor plane.
        // Example: radius 0.5 at angle π/2 gives (0, 0.5).
        float radian = (float)GetRandomValue(0, Mathf.PI * 2); //生成弧度
        float x = m_Radius * Mathf.Cos(radian);
        float z = m_Radius * Mathf.Sin(radian);
        return new Vector2(x, z);
    }

    /// <summary>
    /// 生成指定范围随机小数
    /// </summary>
    /// <param name="min">范围下限</param>
    /// <param name="max">范围上限</param>
    /// <returns></returns>
    public double GetRandomValue(double min, double max)
    {
        return random.NextDouble() * (max - min) + min; //[0,1)区间的随机数乘以（最大值-最小值）再加上最小值
    }
    /// <summary>
    /// Coroutine that looks for the target surface under a screen point, one probe per frame,
    /// moving the point up the screen by a growing step until the ray hits the mask or the next
    /// point would pass the top. i grows by 50 after each use, so the probed heights run y, y,
    /// y+50, y+150, y+300 and so on. CreateProduct then casts again from the final point and places
    /// the product or warns.
    /// </summary>
    private IEnumerator MoveAndCreatProduct(Transform trans, Vector3 screenpointer, LayerMask layer)
    {
        Vector2 changeToCamera = (Vector2)screenpointer;
        Ray ray = Camera.main.ScreenPointToRay(changeToCamera);//用相机发射射线

        RaycastHit hit;
        float i = 0;
        //每一帧都会判断是否检测到地面，如果没有就offset
        while (!Physics.Raycast(ray, out hit, 100, layer) && changeToCamera.y + i < Screen.height)  //如果射线没有碰到地面碰撞体，则向上移动，一定次数可能达到限制检测
        {
            changeToCamera = new Vector3(changeToCamera.x, changeToCamera.y + i, 0);
            ray = Camera.main.ScreenPointToRay(changeToCamera);
            i += 50;
            yield return null;
        }
        CreateProduct(trans, changeToCamera, layer);
    }

    private void CreateProduct(Transform trans, Vector3 screenpointer, LayerMask layer)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenpointer);//用相机发射射线
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100, layer))
        {
            // Places the pivot on the hit point; raised products are lifted by their own height,
            // Size.z/1000*scale.
            trans.position = hit.point;
            if (trans.GetComponent<ProductsInfo>().productItemData.productsType == 2)
            {
                trans.position += new Vector3(0, trans.GetComponent<ProductsInfo>().productItemData.Size.z / 1000 * SceneDataController.Instance.scale, 0);
            }

            // On the floor the product is turned to face away from the camera, with the height
            // difference dropped.
            if (layer == layerMask_Ground)
            {
                Vector3 forwad = trans.position - Camera.main.transform.position;
                trans.forward = new Vector3(forwad.x, 0, forwad.z);
            }
        }
        //没有检测到时给出提示
        else
        {
            // When nothing is hit the product is not moved; re-assigning CurrentProduct to itself
            // re-runs the setter so panels and gizmos refresh. The warning text is chosen by mask:
            // ground, wall, or anything else as the ceiling message.
            CurrentProduct = CurrentProduct;
            string content = string.Empty;
            if (layer == layerMask_Ground)
            {
                content = DataManager.Instance.getLanguageValue("grounddetectErr");
            }
            else if (layer == layerMask_Wall)
            {
                content = DataManager.Instance.getLanguageValue("walldetectErr");
            }
            else
            {
                content = DataManager.Instance.getLanguageValue("roofdetectErr");
            }
            panel_Menu.GetComponent<MenuButtonsController>().NoFloorWarning(content);
        }

    }

    //替换
    public void Button_Replace()
    {
        // Fills the product panel filters from the selected product: module and function from its
        // third_classify, brand from brand_id, with search and lifestyle cleared. One fixed brand
        // id is treated as no brand.
        string module = ProductCategoryManager.Instance.BelongTowhich(CurrentProduct.GetComponent<ProductsInfo>().productItemData.third_classify);
        ProductCategoryManager.Instance.Module = module;
        ProductPanelData.Instance.Module = module;
        string cate = CurrentProduct.GetComponent<ProductsInfo>().productItemData.Category;
        string zone = CurrentProduct.GetComponent<ProductsInfo>().productItemData.classify;
        string search = string.Empty;
        string function = CurrentProduct.GetComponent<ProductsInfo>().productItemData.third_classify; //可通过物体获得分类信息
        string brand = CurrentProduct.GetComponent<ProductsInfo>().productItemData.brand_id;
        if (brand.Equals("MagicBox"))
        {
            brand = string.Empty;
        }
        ProductCategoryManager.Instance.Search = search;
        ProductCategoryManager.Instance.Function = function;
        ProductCategoryManager.Instance.Brand = brand;
        ProductCategoryManager.Instance.LifeStyle = string.Empty;


        // Filter values are set before the panel is shown or reactivated.
        ProductPanelData.Instance.ChangeSomeValue(false,
                                                  string.Empty, true, brand, true,
                                                 function, true, search, false, string.Empty);



        // An existing panel is reactivated and given the filters; otherwise a new one is shown
        // under UIRoot.Instance.Center, stretched to fill its parent with zero offsets, moved to
        // the top, and also given the module.
        if (PanelManager.Instance.productPanel != null)
        {
            PanelManager.Instance.productPanel.gameObject.SetActive(true);
            ProductPanelData.Instance.SomeValueChange(false,//如果已经存在视图界面  只需要激活即可
                                                        string.Empty, true, brand,
                                                         true,
                                                         function, true, search, false, string.Empty);
        }
        else
        {
            Debug.Log("---------------33------------" + ProductPanelData.Instance.Function);
            PanelManager.Instance.productPanel = ProductPanel.Show(UIRoot.Instance.Center, productItemType);
            PanelManager.Instance.productPanel.GetComponent<RectTransform>().localScale = Vector3.one;            //以当前位置和大小初始化
            PanelManager.Instance.productPanel.GetComponent<RectTransform>().SetAsLastSibling();                        //以当前位置和大小初始化
            PanelManager.Instance.productPanel.GetComponent<RectTransform>().offsetMax = Vector3.zero;
            PanelManager.Instance.productPanel.GetComponent<RectTransform>().offsetMin = Vector3.zero;
            ProductPanelData.Instance.SomeValueChange(true, module, true, brand, true, function, true, search, false, string.Empty);
        }

    }
    //点击加载家具详情页面
    private void Button_Introduction()
    {
        // Opens the detail panel for the selected product. ModelPool.Instance.theFirstProduct is
        // set first because RecommendOnButtonClick reads it.
        UIRoot.Instance.XuanfuAnNiuShow = false;

        ModelPool.Instance.theFirstProduct = CurrentProduct;
        RectTransform trans = panal_ProductIntroduce.transform as RectTransform;
        trans.localPosition = new Vector3(0, 0, 0);
        panal_ProductIntroduce.SetActive(true);
        // ProductsInfo gets references to the panel's image and text fields, found by child index
        // and name, so GetInfo can fill them; reordering the panel's children breaks these
        // lookups.
        CurrentProduct.GetComponent<ProductsInfo>().image_Product = panal_ProductIntroduce.transform.GetChild(1).Find("Image_product").GetComponent<Image>();
        CurrentProduct.GetComponent<ProductsInfo>().image_Logo = panal_ProductIntroduce.transform.GetChild(1).GetChild(2).Find("Image_logo").GetComponent<Image>();
        CurrentProduct.GetComponent<ProductsInfo>().name = panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Text_name").GetComponent<Text>();
        CurrentProduct.GetComponent<ProductsInfo>().productNum = panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Text_num").GetComponent<Text>();
        CurrentProduct.GetComponent<ProductsInfo>().productPrice = panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Text_price").GetComponent<Text>();
        CurrentProduct.GetComponent<ProductsInfo>().productSize = panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Text_size").GetComponent<Text>();
        CurrentProduct.GetComponent<ProductsInfo>().howLong = panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Text_howlong").GetComponent<Text>();
        CurrentProduct.GetComponent<ProductsInfo>().image_Feimaipin = panal_ProductIntroduce.transform.GetChild(1).GetChild(2).Find("Image_feimaipin").GetComponent<Image>();

        // Old text and images are cleared before GetInfo runs, so values from the previously shown
        // product do not remain.
        panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Text_name").GetComponent<Text>().text = string.Empty;
        panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Text_num").GetComponent<Text>().text = string.Empty;
        panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Text_price").GetComponent<Text>().text = string.Empty;
        panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Text_size").GetComponent<Text>().text = string.Empty;
        panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Text_howlong").GetComponent<Text>().text = string.Empty;
        panal_ProductIntroduce.transform.GetChild(1).Find("Image_product").GetComponent<Image>().sprite = defult_Sprite;
        panal_ProductIntroduce.transform.GetChild(1).GetChild(2).Find("Image_logo").GetComponent<Image>().sprite = null;
        // Only spu products show the extra image under Image_product.
        if (CurrentProduct.GetComponent<ProductsInfo>().productItemData.type == "spu")
        {
            panal_ProductIntroduce.transform.GetChild(1).Find("Image_product").GetChild(0).GetComponent<Image>().enabled = true;
        }
        else
        {
            panal_ProductIntroduce.transform.GetChild(1).Find("Image_product").GetChild(0).GetComponent<Image>().enabled = false;
        }
        CurrentProduct.GetComponent<ProductsInfo>().GetInfo();

        //设置同功能相关商品推荐位置相关信息
        if ((CurrentProduct.GetComponent<ProductsInfo>().productItemData).classify == "1")              // 是化妆品则初始化下方相关推荐栏
        {
            // Only classify "1" shows the related-goods strip; its RelatedGoods is stored in
            // relatedGoods, which the selection handler in RecommendOnButtonClick destroys.
            panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Panel").gameObject.SetActive(true);
            relatedGoods = RecommendOnButtonClick();
            IntroduceScroll introduceScroll = panal_ProductIntroduce.GetComponentInChildren<IntroduceScroll>();
            introduceScroll.followtrans = relatedGoods.transform;
            relatedGoods.scrollUp.onClick.AddListener(introduceScroll.PlayAnim1); //绑定rg的方法
            introduceScroll.enabled = true;
        }
        else
        {
            panal_ProductIntroduce.transform.GetChild(1).GetChild(3).Find("Panel").gameObject.SetActive(false); //关联生活部分隐藏
            panal_ProductIntroduce.GetComponentInChildren<IntroduceScroll>().enabled = false;             //设置滚动功能失效
        }
        // The product is deselected once the detail panel opens, without an undo step.
        CurrentProduct = null;
    }
    //取消
    private void Button_Cancel()
    {
        // The undo step is recorded before deselecting: undo re-selects the old product and redo
        // clears the selection again.
        CancelSelectBehaviour cancelSelectBehaviour = new CancelSelectBehaviour();
        Transform oldProduct = CurrentProduct;
        cancelSelectBehaviour.Init(oldProduct, (obj) =>
        {
            CurrentProduct = null;
            CurrentProduct = obj;
        }, (obj) =>
        {
            CurrentProduct = null;
        });
        CurrentProduct = null;
        panal_ProductIntroduce.SetActive(false);
    }

    public void ClearAllProducts()
    {
        // Deselects first so the setter hides the product panel and detaches gestures, then copies
        // the list, because products is cleared below while the undo step still needs the objects.
        // Undo reactivates and re-adds them; redo hides them and clears the list. Products are
        // deactivated, not destroyed.
        CurrentProduct = null;
        DeleteAllBehaviour delBehaviour = new DeleteAllBehaviour();
        List<Transform> current = new List<Transform>();
        for (int i = 0; i < products.Count; i++)
        {
            current.Add(products[i]);
        }
        delBehaviour.Init(current, (obj) =>
        {
            for (int i = 0; i < obj.Count; i++)
            {
                obj[i].gameObject.SetActive(true);
                products.Add(obj[i]);
            }
        }, (obj) =>
        {
            for (int i = 0; i < obj.Count; i++)
            {
                obj[i].gameObject.SetActive(false);
            }
            products.Clear();
        });


        for (int i = 0; i < products.Count; i++)
        {
            products[i].gameObject.SetActive(false);
        }
        products.Clear();
    }
    #endregion ----个性化菜单栏
    #region ----另开UniWebView功能界面
    /// <summary>
    /// Prefab for the web view; __UniWebView holds the one live instance.
    /// </summary>
    public GameObject _UniWebView;
    GameObject __UniWebView;

    public void OpenHtml(string url, string data)
    {
        // Only one web view exists at a time; a new call destroys the previous one.
        if (__UniWebView != null) Destroy(__UniWebView);

        __UniWebView = Instantiate(_UniWebView);
        __UniWebView.gameObject.SetActive(true);
        UniWebView mUniWebView = __UniWebView.GetComponent<UniWebView>();

        mUniWebView.urlOnStart = url;

        // The start URL is set and the page start is triggered on the new instance before the
        // cookie is written.
        mUniWebView.InternalOnPageStarted(url);//打开场景

        // The data argument reaches the page as a u3dData cookie on the page URL.
        UniWebView.SetCookie(mUniWebView.Url, "u3dData=" + data + "", true); //写cookie  

        mUniWebView.OnMessageReceived += delegate (UniWebView webview, UniWebViewMessage messge)
        {
            // Each message from the page reads the htmlData cookie, logs it, and then clears all
            // cookies, including u3dData.
            string path = messge.Path;
            foreach (KeyValuePair<string, string> kvp in messge.Args)
            {
                path += kvp.Key + "," + kvp.Value + ";";
            }
            string htmlData = UniWebView.GetCookie(mUniWebView.Url, "htmlData", false);//读取cookie  
            Debug.Log("html data : " + htmlData);
            UniWebView.ClearCookies();//清除cookie  
        };
    }
    #endregion

    #region coroutine  camera ray usage


    /// <summary>
    /// Set by a swipe start and cleared on the next mouse press; a release while it is set is not a
    /// click.
    /// </summary>
    public bool ismove = false;
    /// <summary>
    /// Set when any swipe or pinch starts and cleared when the last finger lifts; Update reads it
    /// through wasotherplaying.
    /// </summary>
    public bool isotherplaying = false;
    /// <summary>
    /// Fixed seed, so GetCirclePoint produces the same sequence of directions on every run.
    /// </summary>
    private System.Random random = new System.Random(1000);
    public ProductItemType productItemType;

    #region 物体产生判断选中次序用的
    private int i = 0;
    private bool can_chose = true;
    #endregion

    #region 控制手指拖动大于控制现高度
    private bool b;
    private bool bb;
    private Vector2 v1; private Vector2 v2; private Vector2 v3; private Vector2 v4;
    #endregion
    #endregion

    /// <summary>
    /// True while a ground-moved product is held against the wall at line_index; the CurrentProduct
    /// setter clears it.
    /// </summary>
    public bool adsorb;
    /// <summary>
    /// When true, the next snapped step first returns the product to lastInRangePosition.
    /// </summary>
    private bool firstComein = true;
    /// <summary>
    /// Index into wall_Lines of the wall the product is snapped to.
    /// </summary>
    private int line_index;
    /// <summary>
    /// Per-touch flags: they block one-finger moves and the move undo step, decide which steps
    /// EasyTouch_On_TouchUp2Fingers records, and clear when the last finger lifts.
    /// </summary>
    private bool hasTwist;
    private bool has2swipe;
    /// <summary>
    /// Height and rotation at the start of a two-finger touch, the starting values of its undo
    /// steps.
    /// </summary>
    private int oldhigh;
    private Quaternion oldrot;
    private bool swipewithUI;
    public RelatedGoods relatedGoods;
    private Vector2 touch_Began;
    /// <summary>
    /// Index and hit count used to cycle click selection through overlapping products.
    /// </summary>
    private int chooseCount;
    private int chooseLenth;
    /// <summary>
    /// Position at swipe start, the starting value of the move undo step.
    /// </summary>
    private Vector3 downPosition;
    /// <summary>
    /// Last ground position whose footprint was inside every wall; snapped moves fall back to it.
    /// </summary>
    private Vector3 lastInRangePosition;
    /// <summary>
    /// Pose at the start of the current ground step; rejected steps restore it.
    /// </summary>
    private Vector3 old_Position;
    private Quaternion old_Rotatin;
    private Vector3 v = new Vector3(1f, 0f, -2f);

    /// <summary>
    /// Remainder of the two-finger vertical drag not yet turned into a slider step.
    /// </summary>
    public float val = 0;
}
