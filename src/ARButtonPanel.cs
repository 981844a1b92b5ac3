/*
 * Drives the on-screen controls of the AR placement flow. Button clicks and the product-panel
 * close event move one ARStatue value through SetState, which shows the matching button panel,
 * sets the return button's caption and toggles whether ProductsController may act. Taking a
 * picture pauses AR, records the camera and a ground square into SceneDataController and grabs the
 * background image. Saving then uploads that image, registers the photo and posts a design built
 * from every placed product, and AR exits afterwards. The listeners on the shared
 * ProductsController copy button and its current-product callback are swapped in OnEnable and
 * restored in OnDisable, so those two methods must stay mirror images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// UI第一步 添加功能脚本
public class ARButtonPanel : MonoBehaviour
{
    /// <summary>
    /// AR session this panel pauses, runs and exits; it also supplies the captured picture bytes,
    /// the ground height and the scan tip.
    /// </summary>
    public WeldadexAR testAr;
    public GameObject PanelBackground;

    #region 具体按钮
    public ButtonPanelOne buttonPanelOne;
    public ButtonPanelTwo buttonPanelTwo;
    public ButtonPanelThree buttonPanelThree;
    public ButtonPanelFour buttonPanelFour;
    #endregion

    #region Function 按钮
    public UnityEngine.UI.Button Button_Return;
    public MessageInput MessageInput;
    #endregion

    /// <summary>
    /// Serialized so the state shows in the Inspector and can be preset there; all shown writes go
    /// through SetState, which assigns it after switching the panels.
    /// </summary>
    [SerializeField]
    private ARStatue _state;

    public GameObject panal_ProductIntroduce;

    public ARStatue State
    {
        get
        {
            return _state;
        }

        set
        {
            _state = value;
        }
    }

    //UI 第二步 添加监听
    void Start()
    {
        #region 添加按钮监听
        // These listeners are added once in Start rather than in OnEnable, so disabling and
        // re-enabling the panel does not add them twice.
        buttonPanelOne.Button_AddProduct.onClick.AddListener(OnAddProduct);
        buttonPanelOne.Button_TakePicture.onClick.AddListener(OnTakePicture);
        buttonPanelTwo.Button_Place.onClick.AddListener(On_Place);

        // Both save buttons route to On_Save, so the selected-look save button opens the same save
        // dialog.
        buttonPanelFour.Button_Save.onClick.AddListener(On_Save);
        buttonPanelFour.Button_Save_Select.onClick.AddListener(On_Save);
        Button_Return.onClick.AddListener(Return);
        #endregion

    }

    private void OnEnable()
    {
        //注册,关闭面板事件
        EventManager.Instance.RegisterEvent(EventKey.OnProductPanelClose, OnSelectProductItem);
        // While this panel is enabled the shared copy button uses the AR copy handler, and the
        // normal handler is removed first so it does not also fire.
        ProductsController.Instance.button_Copy.onClick.RemoveListener(ProductsController.Instance.Button_Copy);
        ProductsController.Instance.button_Copy.onClick.AddListener(ProductsController.Instance.Button_CopyAR);
        // Every change of the current product drives the state through
        // ProductsController_callback_currentProduct.
        ProductsController.Instance.callback_currentProduct += ProductsController_callback_currentProduct;
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListening(EventKey.OnProductPanelClose);
        // Undoes OnEnable: the normal copy handler goes back, the AR one is removed and the
        // current-product callback is unsubscribed.
        ProductsController.Instance.button_Copy.onClick.AddListener(ProductsController.Instance.Button_Copy);
        ProductsController.Instance.button_Copy.onClick.RemoveListener(ProductsController.Instance.Button_CopyAR);
        ProductsController.Instance.callback_currentProduct -= ProductsController_callback_currentProduct;
    }

   



    #region Callback Or Click Button Event
    void OnAddProduct()
    {
        // Clearing the current product first makes OnSelectProductItem treat the next pick as a
        // new product instead of a replacement.
        ProductsController.Instance.CurrentProduct = null;
        // The product panel is created once and cached in PanelManager; later clicks only
        // reactivate it.
        if (PanelManager.Instance.productPanel != null)
        {
            PanelManager.Instance.productPanel.gameObject.SetActive(true);
        }
        else
        {
            // A new panel is parented next to this one, reset to unit scale, drawn above its
            // siblings and stretched over the whole parent by zeroing both offsets.
            PanelManager.Instance.productPanel = ProductPanel.Show(transform.parent, ProductItemType.DownTip);
            PanelManager.Instance.productPanel.GetComponent<RectTransform>().localScale = Vector3.one;
            PanelManager.Instance.productPanel.GetComponent<RectTransform>().SetAsLastSibling();
            PanelManager.Instance.productPanel.GetComponent<RectTransform>().offsetMax = Vector3.zero;
            PanelManager.Instance.productPanel.GetComponent<RectTransform>().offsetMin = Vector3.zero;
        }
    }

    void OnTakePicture()
    {
        ProductsController.Instance.CurrentProduct = null;

        // Pause is called by name after 0.3 seconds, so renaming that method would silently stop
        // the capture.
        Invoke("Pause", 0.3f);
    }

    void Pause()
    {
        // AR is paused and the state switched to End, which shows the save panel, before anything
        // is recorded.
        testAr.ARPause();
        SetState(ARStatue.End);
        SceneDataController data = SceneDataController.Instance;
        // The field of view is derived from the projection matrix (see GetFov) instead of being
        // read from Camera.fieldOfView.
        data.cameraData = new CameraData()
        {
            fov = GetFov(),
            far = Camera.main.farClipPlane,
            near = Camera.main.nearClipPlane,
            position = Camera.main.transform.position,
            rotation = Camera.main.transform.rotation,
        };

        // testAr.TackPictureBytes is passed by ref, and those bytes are what SaveARDesignPhoto
        // later uploads.
        Texture2D texture = Camera.main.GetComponentInChildren<MCamera>().TackPictureBackGround(ref testAr.TackPictureBytes);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        data.background = sprite;
        data.high = 15f;
        data.scale = 1f;
        // The four pointers form a 40 by 40 square centred under the camera at the ground's
        // height. With the camera at x 0, z 0, the corners in x,z order are (20,-20), (20,20),
        // (-20,20), (-20,-20).
        data.pointers.Clear();
        float x = Camera.main.transform.position.x;
        float y = testAr.Ground.transform.position.y;
        float z = Camera.main.transform.position.z;
        data.pointers.Add(new Vector3(x + 20, y, z - 20));
        data.pointers.Add(new Vector3(x + 20, y, z + 20));
        data.pointers.Add(new Vector3(x - 20, y, z + 20));
        data.pointers.Add(new Vector3(x - 20, y, z - 20));
        SceneDataController.Instance.cameraset_type = "6";
    }

    //垂直方向视野角度 FieldOfView
    private float GetFov()
    {
        // For a perspective projection, element [1,1] is cot(fov/2), so fov = 2·atan(1/m11)
        // converted to degrees. For example, m11 = 1.732 gives atan(0.577) = 30° and a 60°
        // vertical field of view.
        Matrix4x4 m = Camera.main.projectionMatrix;
        float fy = m[1, 1];
        return 2 * Mathf.Atan(1 / fy) * 180 / Mathf.PI;
    }

    void On_Replace()
    {
        testAr.OnRePlace();
    }

    void On_Delete()
    {
        SetState(ARStatue.CheckPanelEnd);
    }

    void On_Save()
    {
        // The return button and the save panel are hidden while the name dialog is open, and a
        // ClickToCancle overlay showing a saving hint is placed under UIRoot.
        Button_Return.gameObject.SetActive(false);

        buttonPanelFour.gameObject.SetActive(false);
        buttonPanelFour.Button_Save.gameObject.SetActive(false);
        buttonPanelFour.Button_Save_Select.gameObject.SetActive(true);

        WarningWindowClicked clickToCancle = Instantiate(Resources.Load<WarningWindowClicked>("Prefabs/ClickToCancle"), UIRoot.Instance.transform, false);
        clickToCancle.warning_text.gameObject.SetActive(true);
        Text warningText = clickToCancle.warning_text;
        warningText.text = DataManager.Instance.getLanguageValue("tip_saveing_dot_exit");

        // The first callback removes the overlay, restores the hidden buttons and resumes AR.
        // SaveARDesignPhoto gets the project name and room type, and the last callback keeps
        // ResourceManager.saveName equal to the typed text.
        MessageInput.Show("productName", ResourceManager.Instance.saveName, "continueDesign", "saveProduct", UIRoot.Instance.transform, () =>
        {
            Destroy(clickToCancle.gameObject);

            Button_Return.gameObject.SetActive(true);
            buttonPanelFour.gameObject.SetActive(true);
            buttonPanelFour.Button_Save.gameObject.SetActive(true);
            buttonPanelFour.Button_Save_Select.gameObject.SetActive(false);
            testAr.ARRun();
        }, SaveARDesignPhoto, inputString =>
        {
            ResourceManager.Instance.saveName = inputString;
        });
    }
    private void SaveARDesignPhoto(string projectName, string roomtype)
    {
        // An empty name shows a localized error message and returns before anything is uploaded.
        if (projectName == string.Empty)
        {
            var warning_message = Instantiate(Resources.Load<HUDShowErrMsg>("ErrMsg"), UIRoot.Instance.transform);
            string notice = DataManager.Instance.getLanguageValue("emptyProductName");
            warning_message.Init(notice, 1);
            return;
        }
        // return_photodata is cleared before the chain starts, so afterwards it holds only this
        // save's photo registration result.
        DataManager.Instance.return_photodata = null;
        // Three calls run in sequence, each started inside the previous one's callback: upload the
        // picture bytes, register the returned filename as a photo, then add the user photo at the
        // current screen size.
        DataManager.Instance.NEWsupload_upload(testAr.TackPictureBytes, (Hashtable obj) =>
        {
            string _photoid = obj["filename"].ToString();
            DataManager.Instance.Bcamerasettingmax_addUserPhoto(_photoid, (Hashtable photoData) =>
            {
                DataManager.Instance.return_photodata = photoData;

                DataManager.Instance.addUserPhoto(userPhoto =>
                {
                    if (DataManager.Instance.OnDesignSave != null)
                    {
                        DataManager.Instance.OnDesignSave();
                    }
                    // The id returned by addUserPhoto becomes SceneDataController._id, which
                    // Button_Save_Back sends as camersetting_id, so it must be set before that
                    // call. slide_page_id is emptied here as well and is later sent as
                    // design_photo_id.
                    SceneDataController.Instance._id = ((Hashtable)userPhoto)["$id"].ToString();

                    Debug.Log("-------------------------addUserPhoto Return -----------------------" + SceneDataController.Instance._id);
                    DataManager.Instance.slide_page_id = string.Empty;

                    Button_Save_Back(projectName, roomtype);

                }, Screen.width, Screen.height);

                return;
            });

            return;
        });

    }

    void Button_Save_Back(string projectName, string roomtype)
    {

        // The save buttons go back to their normal look before the design is posted.
        buttonPanelFour.Button_Save.gameObject.SetActive(true);
        buttonPanelFour.Button_Save_Select.gameObject.SetActive(false);

        List<string[]> cloneData = new List<string[]> { };
        SceneDataController captureData = SceneDataController.Instance;
        Hashtable maincheckHash = new Hashtable();
        // design_photo_id is the slide_page_id that SaveARDesignPhoto has just emptied, and
        // clone_id is empty.
        maincheckHash["design_photo_id"] = DataManager.Instance.slide_page_id;
        maincheckHash["clone_id"] = string.Empty;
        maincheckHash["data"] = new Hashtable();
        ((Hashtable)maincheckHash["data"])["user_id"] = DataManager.Instance.user_id;
        ((Hashtable)maincheckHash["data"])["name"] = projectName;
        ((Hashtable)maincheckHash["data"])["application"] = roomtype;
        ((Hashtable)maincheckHash["data"])["description"] = string.Empty;
        ((Hashtable)maincheckHash["data"])["camersetting_id"] = captureData._id;
        ((Hashtable)maincheckHash["data"])["type"] = SceneDataController.Instance.cameraset_type;
        Hashtable pageSetting = new Hashtable();
        pageSetting["width"] = Screen.width;
        pageSetting["height"] = Screen.height;
        ((Hashtable)maincheckHash["data"])["pagesetting"] = pageSetting;

        ((Hashtable)maincheckHash["data"])["entry_type"] = "mbox";

        Hashtable selectHash = new Hashtable();
        // Each product under ProductsController.products adds one entry; its position and rotation
        // go through CameraSettingData's L2R conversions, and its local scale is sent as zoom.
        foreach (Transform product in ProductsController.Instance.products)
        {
            ProductItemData productData = product.GetComponent<ProductsInfo>().productItemData;
            Hashtable productHash = new Hashtable();
            productHash["position"] = CameraSettingData.Instace.ConvertPositionL2R(product.position);
            productHash["rotation"] = CameraSettingData.Instace.ConvertRotaionL2R(product.rotation.eulerAngles);
            productHash["zoom"] = CameraSettingData.Instace.ConvertVector3THashtableZ(product.localScale);
            productHash["id"] = productData.id;
            productHash["name"] = productData.name;
            productHash["type"] = productData.type;
            productHash["brand_id"] = productData.brand_id;
            // brightness is always sent as 0.41, while the product's own value goes into
            // brightness_n.
            productHash["brightness"] = 0.41f;
            productHash["brightness_n"] = productData.Brightness;
            Hashtable scaleValue = new Hashtable();
            scaleValue["long"] = productData.Length;
            scaleValue["width"] = productData.Width;
            scaleValue["height"] = productData.Heigth;
            scaleValue["scale"] = productData.Scale;
            productHash["scale_value"] = scaleValue;
            // Only spu products carry bomorder, and a null order is sent as an empty string.
            if (productData.type == "spu")
            {
                if (productData.order != null)
                {
                    productHash["bomorder"] = productData.order;
                }
                else
                {
                    productHash["bomorder"] = string.Empty;
                }
            }
            // Entries are keyed by uid, so when two products share a uid only the later one stays
            // in the payload.
            selectHash[productData.uid] = productHash;
        }
        ((Hashtable)maincheckHash["data"])["select"] = selectHash;
        ((Hashtable)maincheckHash["data"])["floorTexture"] = SceneDataController.Instance.floorTexture;
        ((Hashtable)maincheckHash["data"])["light_direction"] = SceneDataController.Instance.light_direction;
        ((Hashtable)maincheckHash["data"])["all_brightness"] = "0";
        Hashtable house_option = new Hashtable();
        house_option["camera"] = "1";
        ((Hashtable)maincheckHash["data"])["house_option"] = house_option;
        // The first callback of createDesignPhoto does nothing; the second exits the AR session.
        DataManager.Instance.CreateInterface().createDesignPhoto(maincheckHash, (obj) =>
        {
        }, (obj) =>
        {
            testAr.ARExit();
        });
    }

    /// <summary>
    /// Handles OnProductPanelClose. A null payload means the panel closed without a choice; any
    /// other payload must be a ProductItem, or the cast throws.
    /// </summary>
    void OnSelectProductItem(object obj)
    {
        if (obj == null)
        {
            ProductsController.Instance.CurrentProduct = ProductsController.Instance.CurrentProduct;
            //点击背景,恢复当前选择产品 
        }
        else
        {
            ProductItem item = (ProductItem)obj;
            // If a product is already selected, AR is told to replace it; if none is, the state
            // first goes to CheckPanelEnd.
            if (ProductsController.Instance.CurrentProduct != null)
            {
                testAr.OnRePlace();
            }
            else
            {
                SetState(ARStatue.CheckPanelEnd);
            }

            //抓取 产品,信息
            ResourceTool resouceTool = ResourceTool.Create("getinfo_" + item.productItemData.id);
            // testAr.OnSelectProduct runs only inside this callback, so the product is handed over
            // once GetProductInfo reports back; the tool's name includes the product id.
            resouceTool.GetProductInfo(item.productItemData, () =>
            {
                testAr.OnSelectProduct(item);
            });

        }
    }

    /// <summary>
    /// Acts on the current state. CheckPanelIng only asks for confirmation and stops. CheckPanelEnd
    /// also asks but goes on to clear the current product. End returns to CheckPanelEnd and resumes
    /// AR through OnGo. The three placing states drop back to CheckPanelEnd. The checks are
    /// separate ifs, but every branch that changes the state leaves CheckPanelEnd, which no later
    /// check matches.
    /// </summary>
    void Return()
    {
        if (State == ARStatue.CheckPanelIng)
        {
            MessageNoTitle.Show("tip_exit_ar", "quit", "continueDesign", testAr.UIRoot.Center, OnCancle, OnGo);
            return;
        }
        if (State == ARStatue.CheckPanelEnd)
        {
            MessageNoTitle.Show("tip_exit_ar", "quit", "continueDesign", testAr.UIRoot.Center, OnCancle, OnGo);
        }
        if (State == ARStatue.End)
        {
            SetState(ARStatue.CheckPanelEnd);
            OnGo();
        }
        if (State == ARStatue.CanPlace || State == ARStatue.CantPlace || State == ARStatue.ProductPlaced)
        {
            SetState(ARStatue.CheckPanelEnd);
        }
        ProductsController.Instance.CurrentProduct = null;
    }

    /// <summary>
    /// A null transform means there is no current product and the panel returns to CheckPanelEnd;
    /// any product gives ProductPlaced.
    /// </summary>
    private void ProductsController_callback_currentProduct(Transform obj)
    {
        if (obj == null)
        {
            SetState(ARStatue.CheckPanelEnd);
        }
        else
        {
            SetState(ARStatue.ProductPlaced);
        }
    }

   
    #endregion

    #region Callback Or Click Button Event
    void On_Place()
    {
        testAr.OnPlace();
    }
    #endregion

    #region 开启状态,关闭其他状态
    /// <summary>
    /// Panels one, two and four are hidden first, and each state turns at most one back on:
    /// CheckPanelEnd and ProductPlaced show panel one, the two placing states show panel two, and
    /// End shows panel four. Any other state, such as CheckPanelIng, leaves all three hidden. The
    /// return caption is quit, except for CanPlace (cancle) and End (back).
    /// </summary>
    public void SetState(ARStatue statue)
    {
        buttonPanelOne.gameObject.SetActive(false);
        buttonPanelTwo.gameObject.SetActive(false);
        buttonPanelFour.gameObject.SetActive(false);

        if (statue == ARStatue.CheckPanelEnd)
        {
            buttonPanelOne.gameObject.SetActive(true);
            testAr.ScanTip.SetActive(false);
            Button_Return.GetComponentInChildren<Text>().text = DataManager.Instance.getLanguageValue("quit");
        }
        if (statue == ARStatue.CantPlace)
        {
            // execute is false while placing and true once a product is placed; CheckPanelEnd and
            // End leave it unchanged.
            ProductsController.Instance.execute = false;
            buttonPanelTwo.gameObject.SetActive(true);
            // The place toggle shows whether placement is possible: off here, on for CanPlace.
            buttonPanelTwo.Toggle_Place.SetStatus(false);

            Button_Return.GetComponentInChildren<Text>().text = DataManager.Instance.getLanguageValue("quit");
        }
        if (statue == ARStatue.CanPlace)
        {
            ProductsController.Instance.execute = false;
            buttonPanelTwo.gameObject.SetActive(true);
            buttonPanelTwo.Toggle_Place.SetStatus(true);
            Button_Return.GetComponentInChildren<Text>().text = DataManager.Instance.getLanguageValue("cancle");
        }
        if (statue == ARStatue.ProductPlaced)
        {
            ProductsController.Instance.execute = true;
            buttonPanelOne.gameObject.SetActive(true);
            testAr.ScanTip.SetActive(false);
            Button_Return.GetComponentInChildren<Text>().text = DataManager.Instance.getLanguageValue("quit");
        }
        if (statue == ARStatue.End)
        {
            buttonPanelFour.gameObject.SetActive(true);
            Button_Return.GetComponentInChildren<Text>().text = DataManager.Instance.getLanguageValue("back");
        }
        State = statue;
    }
    #endregion

    #region 二次确定事件
    /// <summary>
    /// One of the two answers of the exit confirmation opened by Return; it leaves AR.
    /// </summary>
    public void OnCancle()
    {
        testAr.ARExit();
    }

    /// <summary>
    /// Hides the UIRoot image if it is showing, resumes AR and returns to CheckPanelEnd; Return
    /// also calls it directly in the End state.
    /// </summary>
    public void OnGo()
    {
        if (testAr.UIRoot.Image.IsActive())
        {
            testAr.UIRoot.Image.gameObject.SetActive(false);
        }

        testAr.ARRun();
        SetState(ARStatue.CheckPanelEnd);
    }

    #endregion
}
