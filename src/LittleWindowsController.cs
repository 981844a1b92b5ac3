/*
 * Runs the small modal windows over the design view: the clear-all confirmation, the loading
 * overlay, two warnings and the save-and-quit prompt. The warning and prompt show methods hide the
 * product menu and the floating buttons and add a click-to-cancel backdrop, and each close path
 * reverses that and deactivates this object. Button listeners are attached in OnEnable and removed
 * in OnDisable, so they only respond while the windows are active. Saving packs the design into
 * nested Hashtables (canvas size, camera settings, each product's pose and sizes) and sends them
 * through an Interface, whose reply callbacks either finish the save or hand the design back for
 * editing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System;

public class LittleWindowsController : MonoBehaviour
{
    public GameObject panal_OperationIntroduce, panal_ClearAll, panal_Loading, panal_XifuWarning, Panel_CanChangeView;
    public Button button_CloseXifuWarning, button_CloseCanChangeView, button_Close, button_Wait, button_Sure;
    /// <summary>
    /// Set to true only by the save success callback; nothing in this class sets it back to false.
    /// </summary>
    public bool IsSaved;
    public ProductsController productsController;
    /// <summary>
    /// Listeners are added on every enable and removed in OnDisable, so repeated show and hide
    /// cycles never stack duplicate handlers.
    /// </summary>
    private void OnEnable()
    {
        button_Wait.onClick.AddListener(Button_Wait);
        button_Sure.onClick.AddListener(Button_Sure);
        button_CloseXifuWarning.onClick.AddListener(CloseXiWarning);
        button_CloseCanChangeView.onClick.AddListener(CloseCanChangeViewWarning);
    }

    private void OnDisable()
    {
        // Removes the leftover click-to-cancel backdrops (the saved exit prompt adds two) so the
        // next Show call does not leave a stale one under the panels.
        foreach (WarningWindowClicked backdrop in GetComponentsInChildren<WarningWindowClicked>(true)) Destroy(backdrop.gameObject);
       
        button_Wait.onClick.RemoveListener(Button_Wait);
        button_Sure.onClick.RemoveListener(Button_Sure);
        button_CloseXifuWarning.onClick.RemoveListener(CloseXiWarning);
        button_CloseCanChangeView.onClick.RemoveListener(CloseCanChangeViewWarning);
    }


    /// <summary>
    /// 保存项目
    /// </summary>
    public void Button_Save(string projectName, string roomtype)
    {
        // Only the exact empty string is rejected; the window stays open so the user can type a
        // name and try again.
        if (projectName == string.Empty)
        {
            string message = DataManager.Instance.getLanguageValue("emptyProductName");
            HUDShowErrMsg errmsg = Instantiate(Resources.Load<HUDShowErrMsg>("ErrMsg"), UIRoot.Instance.transform);
            errmsg.Init(message, 1f);
        }
        else
        {
            SceneDataController sceneData = SceneDataController.Instance;

            // The saving overlay is destroyed in the success callback, or in the reply callback
            // when the request failed.
            GameObject go_Isloading = Instantiate(Resources.Load<GameObject>("Prefabs/Common/Saving"), transform);


            Hashtable request = new Hashtable();
            Hashtable data = new Hashtable();
            Hashtable camersetting = new Hashtable();
            Hashtable pageSetting = new Hashtable();


            // On a design's first save slide_page_id is empty, and the success callback stores the
            // server's id so later saves send that id here.
            request["design_photo_id"] = DataManager.Instance.slide_page_id;
            request["clone_id"] = string.Empty;
            request["data"] = data;


            data["user_id"] = DataManager.Instance.user_id;
            data["name"] = projectName;
            data["application"] = roomtype;
            data["description"] = string.Empty;
            //相机信息
            data["camersetting_id"] = sceneData._id;
            data["type"] = SceneDataController.Instance.cameraset_type;

            //画布信息
            float mWidth = SceneDataController.Instance.background.rect.width;
            float mHeight = SceneDataController.Instance.background.rect.height;
            pageSetting["width"] = mWidth;
            pageSetting["height"] = mHeight;
            data["pagesetting"] = pageSetting;

            data["entry_type"] = "mbox";

            Hashtable select = new Hashtable();
            // Every product entry must carry a ProductsInfo component, or reading productItemData
            // below fails.
            foreach (Transform productItem in ProductsController.Instance.products)
            {
                ProductItemData data_new = productItem.GetComponent<ProductsInfo>().productItemData;
                Hashtable product_item = new Hashtable();
                // Position, rotation and scale go through CameraSettingData's converters before
                // being stored, not as raw Unity values.
                product_item["position"] = CameraSettingData.Instace.ConvertPositionL2R(productItem.position);
                product_item["rotation"] = CameraSettingData.Instace.ConvertRotaionL2R(productItem.rotation.eulerAngles);
                product_item["zoom"] = CameraSettingData.Instace.ConvertVector3THashtableZ(productItem.localScale);
                product_item["id"] = data_new.id;
                product_item["name"] = data_new.name;
                product_item["type"] = data_new.type;
                product_item["brand_id"] = data_new.brand_id;
                // The plain brightness key is always 0.41; the product's own value goes under
                // brightness_n.
                product_item["brightness"] = 0.41f;
                product_item["brightness_n"] = data_new.Brightness;
                Hashtable scaleValue = new Hashtable();
                scaleValue["long"] = data_new.Length;
                scaleValue["width"] = data_new.Width;
                scaleValue["height"] = data_new.Heigth;
                scaleValue["scale"] = data_new.Scale;

                product_item["scale_value"] = scaleValue;

                // Only items of type "spu" get a bomorder key, with an empty string standing in
                // for a null order.
                if (data_new.type == "spu")
                {
                    if (data_new.order != null)
                    {
                        product_item["bomorder"] = data_new.order;
                    }
                    else
                    {
                        product_item["bomorder"] = string.Empty;
                    }
                }

                select[data_new.uid] = product_item;
            }
            data["select"] = select;


            data["floorTexture"] = SceneDataController.Instance.floorTexture;

            data["light_direction"] = SceneDataController.Instance.light_direction;

            data["all_brightness"] = "0";
            Hashtable Option = new Hashtable();
            Option["camera"] = "1";
            data["house_option"] = Option;

            Interface saving = DataManager.Instance.CreateInterface();
            saving.createDesignPhoto(request, (obj) =>
            {
                // Success path: marks the design saved, clears autosave data, adopts the returned
                // id, swaps the saving overlay for a saved panel and closes this window.
                IsSaved = true;
                // The pending autosave file for this user is cleared once the design is saved, so
                // an empty name or a failed request keeps it.
                AutoSaveController.Instance.ResetSaveData();
                // The local file named by the current user's uid is deleted only if it exists.
                if (ResourceManager.Instance.CheckFile(DataManager.Instance.m_InterfaceData["uid"].ToString()))
                {
                    ResourceManager.Instance.DeleteFile(DataManager.Instance.m_InterfaceData["uid"].ToString());
                }

                //实景项目用的code 复用
                if (DataManager.Instance.slide_page_id == string.Empty)
                {
                    DataManager.Instance.slide_page_id = (obj as Hashtable)["design_photo_id"].ToString();
                }
                Destroy(go_Isloading);

                // The backdrop and saved panel are parented to the root, and tapping the backdrop
                // destroys only the saved panel.
                WarningWindowClicked cilckToCancle = Instantiate(Resources.Load<WarningWindowClicked>("Prefabs/ClickToCancle"));
                cilckToCancle.transform.SetParent(transform.root, false);
                GameObject go_Panel_Saved = Instantiate(Resources.Load<GameObject>("Prefabs/Common/Panel_Saved"), transform.root);
                cilckToCancle.OnBackImageClicked += () =>
                {
                    Destroy(go_Panel_Saved);
                };

                productsController.panel_Menu.SetActive(true);
                UIRoot.Instance.XuanfuAnNiuShow = true;
                // Deactivating runs OnDisable, which drops the button listeners and the backdrops
                // under this object.
                gameObject.SetActive(false);
                // Subscribers to OnDesignSave are notified last, after the window has closed.
                if (DataManager.Instance.OnDesignSave != null)
                {
                    DataManager.Instance.OnDesignSave();
                }

            }, (obj) =>
            {
                // Called for every reply, before the success callback. A failed save removes the
                // overlay, says so, and gives the design back for editing.
                if (saving.ErrorCode != 200)
                {
                    Destroy(go_Isloading);
                    HUDShowErrMsg errmsg = Instantiate(Resources.Load<HUDShowErrMsg>("ErrMsg"), UIRoot.Instance.transform);
                    errmsg.Init(DataManager.Instance.getLanguageValue("failedupload"), 1f);
                    Button_GoOn();
                }
            });
        }
    }

    /// <summary>
    /// Closes the window and restores the menu and floating buttons without saving; used by the
    /// continue button and by a failed save.
    /// </summary>
    private void Button_GoOn()
    {
        gameObject.SetActive(false);
        ProductsController.Instance.panel_Menu.SetActive(true);
        UIRoot.Instance.XuanfuAnNiuShow = true;
    }


    /// <summary>
    /// execute, which ShowClearAll turned off, is turned back on before ClearAllProducts runs; the
    /// products are then cleared and the window closed.
    /// </summary>
    private void Button_Sure()
    {
        productsController.execute = true;
        productsController.ClearAllProducts();
        panal_ClearAll.SetActive(false);
        gameObject.SetActive(false);
        ProductsController.Instance.panel_Menu.SetActive(true);
        UIRoot.Instance.XuanfuAnNiuShow = true;
    }

    /// <summary>
    /// Cancels the clear: restores execute and closes the window without touching the products;
    /// also the clear prompt's backdrop handler.
    /// </summary>
    private void Button_Wait()
    {
        productsController.execute = true;
        panal_ClearAll.SetActive(false);
        gameObject.SetActive(false);
        ProductsController.Instance.panel_Menu.SetActive(true);
        UIRoot.Instance.XuanfuAnNiuShow = true;
    }




    /// <summary>
    /// Does not activate this object itself, so the clear panel and its buttons only appear if the
    /// window is already active.
    /// </summary>
    public void ShowClearAll()
    {
        LoadBackImageToCancle(Button_Wait);
        productsController.execute = false;
        panal_ClearAll.SetActive(true);

        ProductsController.Instance.panel_Menu.SetActive(false);
        UIRoot.Instance.XuanfuAnNiuShow = false;
    }


    /// <summary>
    /// Sibling index 0 draws the backdrop behind the panels already under this object. A null
    /// callback leaves the event unchanged, so tapping that backdrop runs no handler.
    /// </summary>
    public void LoadBackImageToCancle(Action callback_OnClicked)
    {
        WarningWindowClicked cilckToCancle = GameObject.Instantiate(Resources.Load<WarningWindowClicked>("Prefabs/ClickToCancle"));
        cilckToCancle.transform.SetParent(transform, false);
        cilckToCancle.transform.SetSiblingIndex(0);
        cilckToCancle.OnBackImageClicked += callback_OnClicked;
    }

    /// <summary>
    /// 显示保存、退出界面
    /// </summary>
    public void ShowSaveAndQuit()
    {

        ProductsController.Instance.panel_Menu.SetActive(false);
        UIRoot.Instance.XuanfuAnNiuShow = false;

        gameObject.SetActive(true);
        // Callbacks in order: continue returns to editing, save passes the name and room type to
        // Button_Save, and the third writes typed text back to saveName, which seeds the next
        // prompt.
        MessageInput.Show("productName", ResourceManager.Instance.saveName, "continueDesign", "saveProduct", transform, () =>
         {
             Button_GoOn();
         }, (projectName, roomType) =>
         {
             Button_Save(projectName, roomType);
         }, (inputString) =>
         {
             ResourceManager.Instance.saveName = inputString;
         });


        // The save prompt's backdrop gets no handler.
        LoadBackImageToCancle(null);
    }
    /// <summary>
    /// 显示载入中界面
    /// </summary>
    public void LoadingShow(bool show)
    {
        // Shows or hides the loading panel together with the whole window, leaving this object's
        // Image color as it is.
        panal_Loading.SetActive(show);
        gameObject.SetActive(show);
    }

    /// <summary>
    /// Showing makes this object's Image fully transparent; hiding restores a black dim at 0.38
    /// alpha, the color the other overload then keeps.
    /// </summary>
    public void LoadingShow(bool show, int renyizhi)
    {
        panal_Loading.SetActive(show);
        if (show)
        {
            GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }
        else
        {
            GetComponent<Image>().color = new Color(0, 0, 0, 0.38f);
        }
        gameObject.SetActive(show);
    }

    /// <summary>
    /// 显示关闭希孚提示
    /// </summary>
    public void ShowCloseXiFuWarning()
    {
        // Its backdrop and close button both run CloseXiWarning.
        panal_XifuWarning.SetActive(true);
        LoadBackImageToCancle(CloseXiWarning);
        ProductsController.Instance.panel_Menu.SetActive(false);
        UIRoot.Instance.XuanfuAnNiuShow = false;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void CloseXiWarning()
    {
        panal_XifuWarning.SetActive(false);
        gameObject.SetActive(false);
        ProductsController.Instance.panel_Menu.SetActive(true);
        UIRoot.Instance.XuanfuAnNiuShow = true;
    }

    public void CanChangeViewWarning()
    {
        // Its backdrop and close button both run CloseCanChangeViewWarning.
        LoadBackImageToCancle(CloseCanChangeViewWarning);
        Panel_CanChangeView.SetActive(true);

        ProductsController.Instance.panel_Menu.SetActive(false);
        UIRoot.Instance.XuanfuAnNiuShow = false;
    }

    private void CloseCanChangeViewWarning()
    {
        Panel_CanChangeView.SetActive(false);
        gameObject.SetActive(false);

        ProductsController.Instance.panel_Menu.SetActive(true);
        UIRoot.Instance.XuanfuAnNiuShow = true;
    }
}
