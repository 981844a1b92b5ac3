/*
 * Runs an AR product-placement scene. Plane finding stays off until Begin runs after a delay. The
 * first horizontal plane found, either from ARCore in Update or from an ARKit anchor through
 * AddAnchor, positions a ground object. While aiming, each frame casts a ray from the screen
 * centre against FloorLayer to move ScanTip and to switch the button panel between CantPlace and
 * CanPlace. Tapping ScanTip, or finishing a replacement in OnSelectProduct, calls OnPlace, which
 * spawns a box from a clone of the product data and registers delete/restore callbacks. Product
 * positions are stored as world (x, z, y) multiplied by 1000.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleARCore;
using GoogleARCore.Examples.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.iOS;
/// <summary>
/// 新版AR摆放主场景脚本
/// </summary>
public partial class WeldadexAR : MonoBehaviour
{
    /// <summary>
    /// World position and Euler rotation of the product being replaced. OnRePlace captures them and
    /// OnSelectProduct writes them into the new product's data.
    /// </summary>
    private Vector3 CurrentProduct_Position, CurrentProduct_Rotate;
    //待摆放的产品数据
    public ProductItemData CurrentProductItemData;
    public UIRoot UIRoot;
    public ARButtonPanel PanelARButton;
    //產品已经摆放一次的提示
    public GameObject AddProductTip;
    //初次摆放的提示
    public GameObject FirstTip;
    //扫描产品摆放的范围提示,平面亮灯
    public GameObject ScanGroup;
    //产品摆放范围的扫描提示,film亮灯
    public GameObject ScanTip;
    public GameObject Ground;
    //anchor锚点检测范围 
    public float maxRayDistance = 30.0f;
    /// <summary>
    /// Only used as the z of the screen-centre point passed to ScreenPointToRay in Update.
    /// </summary>
    public float findingSquareDist = 0.5f;
    ARCoreSession session;
    /// <summary>
    /// Its enabled flag gates the ARCore plane check in Update, and it is switched off once a plane
    /// has been taken, so that check succeeds at most once.
    /// </summary>
    public AndroidPointcloudVisualizer point;
    public byte[] TackPictureBytes;
    //用于场景中已经摆放的产品的更换，仅作为一个平台使用
    bool isReplace = false;
    //临时业务场景中销毁的物体
    GameObject tempDeleteGameobject;
    /// <summary>
    /// Height of the product being replaced, copied onto the replacement's data.
    /// </summary>
    int CurrentProduct_High;
    public LayerMask FloorLayer;
    //已经摆放的克隆过的模型
    public List<GameObject> CloneModel = new List<GameObject>();
    /// <summary>
    /// Reused buffer that Session.GetTrackables refills each frame with planes first seen in that
    /// frame.
    /// </summary>
    private List<DetectedPlane> m_NewPlanes = new List<DetectedPlane>();
    /// <summary>
    /// Plane finding is disabled here and is enabled only when Begin runs 3.3 seconds later. The
    /// add-product button becomes interactable only once the category load callback fires.
    /// </summary>
    void Awake()
    {
        //初始化配置
        SceneDataController.Instance.floorTexture = "board";
        SceneDataController.Instance.light_direction = "top";
        // Month and day give the folder name, e.g. 15 March gives "AR0315".
        ResourceManager.Instance.saveName = "AR" + DateTime.Now.ToString("MMdd");//用于保存时文件夹命名
        SceneDataController.Instance.screen_Change_width = 1;
        SceneDataController.Instance.screen_Change_height = 1;
        //加载默认产品分类
        ProductCategoryManager.Instance.InitChoiceItem(() =>
        {
            PanelARButton.buttonPanelOne.Button_AddProduct.interactable = true;
        });

        GetComponent<ARCoreBackgroundRenderer>().enabled = true;
        session = GetComponent<ARCoreSession>();
        session.SessionConfig.PlaneFindingMode = DetectedPlaneFindingMode.Disabled;
        //监听TimeModel
        if (DataManager.Instance.OnDesignVisit != null)
        {
            DataManager.Instance.OnDesignVisit();
        }

        //点击OK解除引导提示
        PanelARButton.buttonPanelOne.Button_AddProduct.onClick.AddListener(AddProductTipShow);
        // Begin is invoked by its string name, so renaming that method stops it from running
        // without a compile error.
        Invoke("Begin", 3.3f);
    }

    //继续摆放产品的提示
    private void AddProductTipShow()
    {
        AddProductTip.SetActive(false);
        PanelARButton.buttonPanelOne.Button_AddProduct.onClick.RemoveListener(AddProductTipShow);
    }

    //重新开始运行
    public void ResetAndRun()
    {
        Debug.Log("------ResetAndRun---------");
        //重新定位摄像机追踪
        ARKitWorldTrackingSessionConfiguration config;
        config = new ARKitWorldTrackingSessionConfiguration();
        config.alignment = UnityARAlignment.UnityARAlignmentGravity;
        //水平面检测
        config.planeDetection = UnityARPlaneDetection.Horizontal;
        //光照检测
        config.enableLightEstimation = true;
        //点云
        config.getPointCloudData = true;
        UnityARSessionNativeInterface.GetARSessionNativeInterface().RunWithConfigAndOptions(config,UnityARSessionRunOption.ARSessionRunOptionResetTracking);
    }
    /// <summary>
    /// Moves the panel into the scanning state and turns on horizontal plane finding. The
    /// ModelTouchEvent subscription made here is removed in OnDestroy and ARExit.
    /// </summary>
    private void Begin()
    {
        Debug.Log("------Begin CheckPanelIng---------");
        PanelARButton.gameObject.SetActive(true);
        PanelARButton.SetState(ARStatue.CheckPanelIng);
        FirstTip.SetActive(false);
        ScanGroup.SetActive(true);
        session.SessionConfig.PlaneFindingMode = DetectedPlaneFindingMode.Horizontal;
        ModelTouch.ModelTouchEvent += OnModelTouchEvent;
    }
    /// <summary>
    /// 产品区域检测相关
    /// </summary>
    /// <param name="_transform">被电击的物体</param>
    private void OnModelTouchEvent(Transform _transform)
    {
        //电击平面区域
        if (_transform == ScanTip.transform)
        {
            // Only a touch on ScanTip places a product; touches on any other transform are
            // ignored.
            OnPlace();
        }
    }

    #region 苹果AR平面检测相关
    /// <summary>
    /// 产品的区域扫描判定，ios
    /// 被检测到水平面上的游戏物体出现在该平面上方
    /// </summary>
    public void AddAnchor(ARPlaneAnchor arPlaneAnchor)
    {
        Debug.Log("-----------AddAnchor--------------" + arPlaneAnchor.transform);
        // Converts the ARKit anchor matrix into a position and rotation for CreateAnchor.
        Vector3 position = UnityARMatrixOps.GetPosition(arPlaneAnchor.transform);
        Quaternion rotation = UnityARMatrixOps.GetRotation(arPlaneAnchor.transform);
        CreateAnchor(position, rotation);
    }
    /// <summary>
    /// 产品的区域扫描判定，android
    /// 被检测到水平面上的游戏物体出现在该平面上方
    /// </summary>
    private void CreateAnchor(Vector3 position,Quaternion quaternion)
    {
        AddProductTip.SetActive(true);
        Ground.SetActive(true);
        // A very large texture scale tiles the grid texture densely across the ground mesh.
        Ground.transform.Find("Ground_wangge").GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex",new Vector2(100000,100000));
        ScanGroup.SetActive(false);    
        PanelARButton.SetState(ARStatue.CheckPanelEnd);
        Ground.transform.position = position;
        //地板坐标赋值到模板<数据模型>中，用于保存和回显
        if (SceneDataController.Instance.pointers.Count == 0)
        {
            SceneDataController.Instance.pointers.Add(Vector3.zero);
        }
        SceneDataController.Instance.pointers[0] = Ground.transform.position;
        //如果有待摆放的产品
        if (!DataManager.Instance.ProductItemData_AR.IsNull)
        {
            //初次摆放产品的效果-脚踏中心
            ScanTip.SetActive(true);
            // Runs after the CheckPanelEnd state set above, so a pending product leaves the panel
            // in CantPlace, which makes Update start aiming.
            PanelARButton.SetState(ARStatue.CantPlace);
            CurrentProductItemData = DataManager.Instance.ProductItemData_AR;
        }
    }

    /// <summary>
    /// 虚拟地面面积的更新
    /// ios/android
    /// 实时更新虚拟地面的面积，面积越来越大
    /// </summary>
    public void UpdateAnchor(ARPlaneAnchor arPlaneAnchor)
    {
        // Only logs; the ground is not resized here.
        Debug.Log("-----------UpdateAnchor--------------" + arPlaneAnchor.identifier);
    }
    #endregion

    /// <summary>
    /// 暂停,拍照
    /// </summary>
    public void ARPause()
    {
        //暂停阴影特效
        ProductsController.Instance.execute = false;
        //截屏
        var texture = Camera.main.GetComponentInChildren<MCamera>().TackPicture();
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        UIRoot.Image.sprite = sprite;
        UIRoot.Image.gameObject.SetActive(true);
        DelayedMessage.ShowMessage(UIRoot.Top, "tip_photo_saved", 2f);
    }
    /// <summary>
    /// 运行
    /// </summary>
    public void ARRun()
    {
        PanelARButton.SetState(ARStatue.CheckPanelEnd);
        //继续渐变，摄影效果
        ProductsController.Instance.execute = true;
        UIRoot.Image.gameObject.SetActive(false);
    }

    //选择完产品（点击切换按钮之后）
    public void OnSelectProduct(ProductItem productItem)
    {
        if (productItem != null)
        {
            if (!isReplace)
            {
                ScanTip.SetActive(true);
                PanelARButton.SetState(ARStatue.CantPlace);
                CurrentProductItemData = productItem.productItemData;
            }
            else
            {
                isReplace = false;
                CurrentProductItemData = productItem.productItemData;
                //归为
                CurrentProductItemData.model_Position = new Vector3(CurrentProduct_Position.x, CurrentProduct_Position.z, CurrentProduct_Position.y) * 1000;
                //角度
                CurrentProductItemData.model_angle = new Vector3(CurrentProduct_Rotate.x, CurrentProduct_Rotate.z * -1, CurrentProduct_Rotate.y * -1);
                CurrentProductItemData.High = CurrentProduct_High;
                // OnPlace recomputes the position from ScanTip, which OnRePlace moved to the old
                // product's position.
                OnPlace();
            }
        }
    }
    /// <summary>
    /// Stores ScanTip's position in the current data, spawns a box from a clone of that data and
    /// registers delete/restore callbacks. If a replacement is pending, it links the old and new
    /// objects.
    /// </summary>
    public void OnPlace()
    {
        if (ModelPool.Instance.firstTime)
        {
            // On first placement, closing the first tip hides the add-product tip and shows or
            // hides the panel according to the bool argument.
            EventManager.Instance.RegisterEvent(EventKey.OnFirstTipClose, (obj) =>
            {
                this.AddProductTipShow();
                bool show = (bool)obj;
                PanelARButton.gameObject.SetActive(show);
            });
        }

        PanelARButton.SetState(ARStatue.ProductPlaced);
        CurrentProductItemData.model_Position = new Vector3(ScanTip.transform.position.x, ScanTip.transform.position.z, ScanTip.transform.position.y) * 1000;
        //门的下界面位于地面
        if (CurrentProductItemData.productsType == 2)
        {
            // Type 2 raises z by the scaled size above the floor height, e.g. floor y 0, Size.z
            // 1000 and scale 0.5 give z 500.
            CurrentProductItemData.model_Position.z = ScanTip.transform.position.y * 1000 + CurrentProductItemData.Size.z * SceneDataController.Instance.scale;
        }
        // The placed object gets its own Clone, so later changes to CurrentProductItemData are not
        // made on placedData.
        var placedData = CurrentProductItemData.Clone();
        Transform cube = ModelPool.Instance.CreateBlueBox(placedData);
        ModelPool.Instance.AddDaata(placedData);
        CreateNewProductBehaviour createNewProductBehaviour = new CreateNewProductBehaviour();
        //联动删除和恢复操作
        createNewProductBehaviour.Init(cube, (obj) =>
        {
            ProductsController.Instance.CurrentProduct = null;
            obj.gameObject.SetActive(false);
            ProductsController.Instance.products.Remove(obj);
        }, (obj) =>
        {
            obj.gameObject.SetActive(true);
            ProductsController.Instance.products.Add(obj);
        });

        if (tempDeleteGameobject != null)
        {
            ReplaceBehaviour replaceBehaviour = new ReplaceBehaviour();
            // The first callback restores the old product in place of the new one, and the second
            // repeats the swap.
            replaceBehaviour.Init(tempDeleteGameobject.transform, cube, (oldProduct, newProduct) =>
            {
                ProductsController.Instance.CurrentProduct = null;
                oldProduct.gameObject.SetActive(true);
                newProduct.gameObject.SetActive(false);
                ProductsController.Instance.products.Remove(newProduct);
                ProductsController.Instance.products.Add(oldProduct);
            }, (oldProduct, newProduct) =>
             {
                ProductsController.Instance.CurrentProduct = null;
                oldProduct.gameObject.SetActive(false);
                newProduct.gameObject.SetActive(true);
                ProductsController.Instance.products.Remove(oldProduct);
                ProductsController.Instance.products.Add(newProduct);
            });
            tempDeleteGameobject.SetActive(false);
            // Hides the old object and clears the reference, so later placements are not linked to
            // it.
            tempDeleteGameobject = null;
        }
    }

    /// <summary>
    /// Needs a selected CurrentProduct. It removes that product from products but leaves it visible
    /// until OnPlace hides it.
    /// </summary>
    public void OnRePlace()
    {
        ScanTip.transform.position = ProductsController.Instance.CurrentProduct.position;
        CurrentProduct_Position = ProductsController.Instance.CurrentProduct.position;
        CurrentProduct_Rotate = ProductsController.Instance.CurrentProduct.rotation.eulerAngles;
        CurrentProduct_High = ProductsController.Instance.CurrentProduct.GetComponent<ProductsInfo>().productItemData.High;
        ProductsController.Instance.products.Remove(ProductsController.Instance.CurrentProduct);
        tempDeleteGameobject = ProductsController.Instance.CurrentProduct.gameObject;
        isReplace = true;
    }

    /// <summary>
    /// 产品的区域扫描判定，ios
    /// 被检测到水平面上的游戏物体现在该平面消失
    /// </summary>
    public void RemoveAnchor(ARPlaneAnchor arPlaneAnchor)
    {
    }

    /// <summary>
    /// Removing handlers that were never added has no effect on C# events.
    /// </summary>
    public void UnsubscribeEvents()
    {
        UnityARSessionNativeInterface.ARAnchorAddedEvent -= AddAnchor;
        UnityARSessionNativeInterface.ARAnchorUpdatedEvent -= UpdateAnchor;
        UnityARSessionNativeInterface.ARAnchorRemovedEvent -= RemoveAnchor;
    }

    void Update()
    {
        // The ray is cast only in the two aiming states, so it stops once a product is placed.
        if (PanelARButton.State == ARStatue.CantPlace || PanelARButton.State == ARStatue.CanPlace)
        {
            Vector3 point = new Vector3(Screen.width / 2, Screen.height / 2, findingSquareDist);
            Ray mRay = Camera.main.ScreenPointToRay(point);
            RaycastHit hitInfo;
            if (Physics.Raycast(mRay, out hitInfo, 100.0f, FloorLayer) == true)
            {
                {
                    PanelARButton.SetState(ARStatue.CanPlace);
                    // Places the marker slightly above the hit point on the floor.
                    ScanTip.transform.position = hitInfo.point + new Vector3(0, 0.002f, 0);
                    // Size divided by 10000, e.g. Size.x 8000 gives an x scale of 0.8.
                    ScanTip.transform.localScale = new Vector3(CurrentProductItemData.Size.x / 10000, 1, CurrentProductItemData.Size.y / 10000);
                }
            }
            else
            {
                PanelARButton.SetState(ARStatue.CantPlace);
            }
        }

        //android
        if (Session.Status != SessionStatus.Tracking || point.enabled == false)
        {
            return;
        }

        // The New filter returns only planes first detected in this frame.
        Session.GetTrackables<DetectedPlane>(m_NewPlanes, TrackableQueryFilter.New);
        // The first frame with a new plane is used; of several new planes the first is taken.
        if (m_NewPlanes.Count >= 1)
        {
            //关闭特征点
            session.SessionConfig.PlaneFindingMode = DetectedPlaneFindingMode.Disabled;
            // Turning off plane finding and the visualizer here makes later frames return at the
            // check above.
            point.enabled = false;
            CreateAnchor(m_NewPlanes[0].CenterPose.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Removes the ARKit anchor handlers and the touch handler, so the static events do not keep
    /// references to this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        UnsubscribeEvents();
        ModelTouch.ModelTouchEvent -= OnModelTouchEvent;
    }

    public void ARExit()
    {
        // Removes the touch handler first, so no placement happens while exiting.
        ModelTouch.ModelTouchEvent -= OnModelTouchEvent;
        this.StartCoroutine(Exit());
    }

    /// <summary>
    /// Waits until the frame has rendered, clears the screen to black, then asks native code to
    /// close Unity with "ExitUnity".
    /// </summary>
    IEnumerator Exit()
    {
        //当屏幕渲染完成后
        yield return new WaitForEndOfFrame();//等事件循环结束
        GL.Clear(true, true, Color.black);
        Bridging.CallIosMethod("ExitUnity", "success");
    }
}
