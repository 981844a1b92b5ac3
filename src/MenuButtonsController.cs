/*
 * Drives the editor's bottom menu: Start wires the buttons of a four-button layout and a
 * three-button layout to shared handlers, and InitMenuPanal decides which layout is visible, with
 * only the four-button one offering scene adjustment. Most handlers switch panels and toggle the
 * shared state on ProductsController.Instance and UIRoot.Instance.XuanfuAnNiuShow. QuitApp opens a
 * confirmation dialog inside littleWindowsController, worded by whether the work is saved, and
 * adds backdrops whose callbacks close that dialog again. NoFloorWarning shows a message on the
 * third child's Text and fades it out over several seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonsController : MonoBehaviour
{
    public GameObject panal_FourButtons;
    public GameObject panal_ThreeButtons;
    public GameObject panal_SceneAdjust;
    public GameObject panal_Product;

    public Button button_Quit;

    public Button Button_resetFreeLook;

    public Button button_Four_SceneAdjust;
    public Button button_Four_AddProduct;
    public Button button_Four_EmptyEvery;
    public Button button_Four_SaveAndQuit;

    public Button button_Three_AddProduct;
    public Button button_Three_EmptyEvery;
    public Button button_Three_SaveAndQuit;

    public LittleWindowsController littleWindowsController;

    public ProductsController c;

    /// <summary>
    /// Holds the running fade so a newer warning can stop it before starting its own.
    /// </summary>
    private IEnumerator textShow;

    static System.Action yy;
    static System.Action yz;

    private void Update()
    {
    }

    private void OnDisable()
    {
        // Unity stops this object's coroutines when it is deactivated, which could leave a warning
        // frozen part-way through its fade; this makes it fully transparent instead.
        this.transform.GetChild(2).GetComponent<Text>().color = new Color(0, 0, 0, 0);
    }

    void Start()
    {
        // Both layouts call the same handlers, so the three-button layout behaves like the
        // four-button one without scene adjustment.
        this.button_Quit.onClick.AddListener(this.QuitApp);

        this.button_Four_SceneAdjust.onClick.AddListener(this.SceneAdjust);
        this.button_Four_AddProduct.onClick.AddListener(this.AddProduct);
        this.button_Four_EmptyEvery.onClick.AddListener(this.EmptyEvery);
        this.button_Four_SaveAndQuit.onClick.AddListener(this.SaveAndQuit);

        this.button_Three_AddProduct.onClick.AddListener(this.AddProduct);
        this.button_Three_EmptyEvery.onClick.AddListener(this.EmptyEvery);
        this.button_Three_SaveAndQuit.onClick.AddListener(this.SaveAndQuit);
    }

    private void QuitApp()
    {
        // Hides the menu and the XuanfuAnNiuShow flag while the dialog is up; every way out of the
        // dialog except exiting turns both back on.
        littleWindowsController.gameObject.SetActive(true);

        ProductsController.Instance.panel_Menu.SetActive(false);
        UIRoot.Instance.XuanfuAnNiuShow = false;

        // 3.1已保存
        if (littleWindowsController.IsSaved)
        {
            // This backdrop ends up above the second one added below, so a tap outside the dialog
            // reaches it; it takes the dialog away too, or the dialog would come back with the
            // window.
            MessageNoTitle message = null;
            // The lambda reads message when it is invoked, which is after the Show call below has
            // assigned it.
            this.littleWindowsController.LoadBackImageToCancle(() =>      //返回取消
            {
                UIRoot.Instance.XuanfuAnNiuShow = true;
                gameObject.SetActive(true);
                littleWindowsController.gameObject.SetActive(false);
                Destroy(message.gameObject);
            });

            message = MessageNoTitle.Show("tip_exitEditor", "quit",
                                              "continueDesign", littleWindowsController.transform,
                                              () =>                                                //退出
                                              {
                                                  // Resets the save data before the native ExitUnity
                                                  // call.
                                                  AutoSaveController.Instance.ResetSaveData();
                                                   
                                                  Bridging.CallIosMethod("ExitUnity", string.Empty);
                                              },
                                              () =>                                                //继续编辑
                                              {
                                                  ProductsController.Instance.panel_Menu.SetActive(true);
                                                  UIRoot.Instance.XuanfuAnNiuShow = true;
                                                  littleWindowsController.gameObject.SetActive(false);
                                              }
                                             );

            this.littleWindowsController.LoadBackImageToCancle(() =>      //返回
            {
                littleWindowsController.gameObject.SetActive(false);
                Destroy(message.gameObject);
                ProductsController.Instance.panel_Menu.SetActive(true);
                UIRoot.Instance.XuanfuAnNiuShow = true;
            });
        }
        // 3.2未保存
        else
        {
            // The second button saves rather than resuming, so the unsaved case offers no way back
            // to editing except the backdrop.
            var message = MessageNoTitle.Show("tip_not_save_prod_exit", "exitDirectly",
                              "saveProduct", littleWindowsController.transform,
                              () =>                                                //退出
                              {
                                  AutoSaveController.Instance.ResetSaveData();

                                  Bridging.CallIosMethod("ExitUnity", string.Empty);
                              },
                              () =>                                                //保存并退出 
                              {
                                  this.SaveAndQuit();
                              }
                             );

            this.littleWindowsController.LoadBackImageToCancle(() =>      //返回取消
            {
                littleWindowsController.gameObject.SetActive(false);
                Destroy(message.gameObject);
                ProductsController.Instance.panel_Menu.SetActive(true);
                UIRoot.Instance.XuanfuAnNiuShow = true;
            });
            
        }
    }

    void OnDestroy()
    {
    }

    private void ProductsController_callback_currentProduct(Transform obj)
    {
    }

    public void NoFloorWarning(string context)
    {
        // Without stopping the old coroutine, two fades would both write the alpha each frame.
        if (textShow != null)
            StopCoroutine(textShow);
        textShow = TextShow(context);
        StartCoroutine(textShow);
    }

    IEnumerator TextShow(string context)
    {
        this.transform.GetChild(2).GetComponent<Text>().text = context;
        this.transform.GetChild(2).GetComponent<Text>().color = new Color(0, 0, 0, 1);

        // Each frame moves alpha a fraction deltaTime*0.3 toward zero, so at 60 fps it is
        // multiplied by about 0.995, and going from 1 down to 0.1 takes about 459 frames, roughly
        // 7.7 seconds at any steady frame rate.
        while (this.transform.GetChild(2).GetComponent<Text>().color.a > 0.1f)
        {
            this.transform.GetChild(2).GetComponent<Text>().color = Color.Lerp(
            this.transform.GetChild(2).GetComponent<Text>().color, new Color(0, 0, 0, 0), Time.deltaTime * 0.3f);

            yield return null;
        }

        // The loop stops at 0.1 alpha, so the text is set fully transparent here.
        this.transform.GetChild(2).GetComponent<Text>().color = new Color(0, 0, 0, 0);
    }

    private void SaveAndQuit()
    {
        // Clears the current product before the save window is shown.
        ProductsController.Instance.CurrentProduct = null;
        littleWindowsController.gameObject.SetActive(false);
        littleWindowsController.ShowSaveAndQuit();
    }

    private void EmptyEvery()
    {
        littleWindowsController.gameObject.SetActive(true);
        littleWindowsController.ShowClearAll();
    }

    private void AddProduct()
    {
        // Clears the current product so the product panel starts with nothing selected.
        ProductsController.Instance.CurrentProduct = null;

        // The panel is created once, under this menu's parent, and afterwards only reactivated, so
        // any state it holds stays between openings.
        if (PanelManager.Instance.productPanel == null)
        {
            PanelManager.Instance.productPanel = ProductPanel.Show(this.transform.parent, ProductItemType.Normal);
        }
        else
        {
            PanelManager.Instance.productPanel.gameObject.SetActive(true);
        }
    }

    private void SceneAdjust()
    {
        // Hides this menu and shows the scene adjustment panel in its place, with XuanfuAnNiuShow
        // off while adjusting.
        ProductsController.Instance.execute = false;

        panal_SceneAdjust.SetActive(true);
        this.gameObject.SetActive(false);
        UIRoot.Instance.XuanfuAnNiuShow = false;
    }

    /// <summary>
    /// Exactly one layout is active: true shows the four-button layout with scene adjustment, false
    /// the three-button one.
    /// </summary>
    public void InitMenuPanal(bool canAdjustBackground)
    {
        this.panal_FourButtons.SetActive(canAdjustBackground);
        this.panal_ThreeButtons.SetActive(!canAdjustBackground);
    }
}
