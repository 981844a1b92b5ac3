/*
 * Serves as a test screen whose buttons are looked up by name in the scene and wired to handlers
 * in Start. The handlers switch scenes, open popups and panels, fetch and decompress remote text,
 * and run a sample coroutine. The public param1 to param4 strings are the texts passed to the
 * message popups and to the product detail request. If any named object is missing, Find returns
 * null and the GetComponent call in Start throws, which stops the wiring of the remaining buttons.
 */
using LZStringCSharp;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WeldadexMain : MonoBehaviour {

    public string param1;
    public string param2;
    public string param3;
    public string param4;

    /// <summary>
    /// Found in Start and toggled on and off by the close button.
    /// </summary>
    private GameObject UIButtons;
    private Button Button_Close;
    private Button Button_AddModel;
    private Button Button_BoxTest;
    private Button Button_AR;
    private Button Button_LZ_Test;
    /// <summary>
    /// Kept from the Show button so the Change button can update the same ruler.
    /// </summary>
    private ScrollViewRuler scrollViewRuler;
    private Button Button_ScrollViewRuler_Show;
    private Button Button_ScrollViewRuler_Change;

    private ProductPanel productPanel;
    private Button Button_ProductPanel;
    private Button Button_StartCoroutineManager;
    private Button Button_RelatedGoods;
    private Button Button_ProductDetailInfo;
    private Button Button_MessageNoTitle;
    private Button Button_MessageInput;

    void Start() {

        Button_Close = GameObject.Find("Button_Close").GetComponent<Button>();
        UIButtons = GameObject.Find("UIButtons");
        Button_AddModel = GameObject.Find("Button_AddModel").GetComponent<Button>();
        Button_BoxTest = GameObject.Find("Button_BoxTest").GetComponent<Button>();
        Button_AR = GameObject.Find("Button_AR").GetComponent<Button>();
        Button_LZ_Test = GameObject.Find("Button_LZ_Test").GetComponent<Button>();
        Button_ScrollViewRuler_Show = GameObject.Find("Button_ScrollViewRuler_Show").GetComponent<Button>();
        Button_ScrollViewRuler_Change = GameObject.Find("Button_ScrollViewRuler_Change").GetComponent<Button>();
        Button_ProductPanel = GameObject.Find("Button_ProductPanel").GetComponent<Button>();
        Button_StartCoroutineManager = GameObject.Find("Button_StartCoroutineManager").GetComponent<Button>();
        Button_RelatedGoods = GameObject.Find("Button_RelatedGoods").GetComponent<Button>();
        Button_ProductDetailInfo = GameObject.Find("Button_ProductDetailInfo").GetComponent<Button>();
        Button_MessageNoTitle = GameObject.Find("Button_MessageNoTitle").GetComponent<Button>();
        Button_MessageInput = GameObject.Find("Button_MessageInput").GetComponent<Button>();

        Button_Close.onClick.AddListener(OnClose);
        Button_AddModel.onClick.AddListener(OnAddModel);
        Button_BoxTest.onClick.AddListener(OnBoxTest);
        Button_AR.onClick.AddListener(OnWeldadexAR);
        Button_LZ_Test.onClick.AddListener(OnLZ_Test);
        Button_ScrollViewRuler_Show.onClick.AddListener(OnButton_ScrollViewRuler);
        Button_ScrollViewRuler_Change.onClick.AddListener(OnButton_ScrollViewRuler_Change);
        Button_ProductPanel.onClick.AddListener(OnButton_ProductPanel);
        Button_StartCoroutineManager.onClick.AddListener(OnStartCoroutineManager);
        Button_RelatedGoods.onClick.AddListener(OnRelatedGoods);
        Button_ProductDetailInfo.onClick.AddListener(OnProductDetailInfo);
        Button_MessageNoTitle.onClick.AddListener(OnMessageNoTitle);
        Button_MessageInput.onClick.AddListener(OnMessageInput);
    }

    void OnAddModel() {
        // The scene index is set to 2 before the switch to the Loading scene is requested.
        DataManager.Instance.sceneIndex = 2;
        LoadingController.Instance.SwitchToScene(MScene.Loading);
    }

    void OnBoxTest() {
        LoadingController.Instance.SwitchToScene(MScene.BoxTest);
    }

    private void OnWeldadexAR() {
        LoadingController.Instance.SwitchToScene(MScene.WeldadexAR);
    }

    void OnLZ_Test() {
        StartCoroutine(lztest());
    }

    IEnumerator lztest() {
        WWW www = new WWW("http://files.example/page/lemon/readFile/read/filename/magicbox_f_b_obj_201808271046311492866");

        // Polls once per frame until the request finishes, then decodes the response as
        // Base64-encoded LZString data and logs the result.
        while (!www.isDone) {
            yield return null;
        }

        string result = LZString.DecompressFromBase64(www.text);
        Debug.Log(result);
    }

    void OnButton_ScrollViewRuler() {
        scrollViewRuler = ScrollViewRuler.Show(UIRoot.Instance.Center, 3, 7);
    }
    void OnButton_ScrollViewRuler_Change() {
        // Changes the ruler that the Show button opened; before that there is none to change.
        if (scrollViewRuler != null)
            scrollViewRuler.ChangeValue(2, 8);
    }

    void OnButton_ProductPanel() {
        // The panel is created on first use and only reactivated afterwards; both happen inside
        // the callback handed to InitChoiceItem.
        ProductCategoryManager.Instance.InitChoiceItem(() => {
            if (productPanel == null) {
                productPanel = ProductPanel.Show(UIRoot.Instance.Center, ProductItemType.Normal);
            } else {
                productPanel.gameObject.SetActive(true);
            }

        });
    }

    void OnStartCoroutineManager() {
        var coroutine = new MStartCoroutine(TestMStartCoroutine(), true);
        // Finished delivers a bool, which is logged.
        coroutine.Finished += (bool b) => {
            Debug.Log("------------3---------" + b);
        };
    }

    /// <summary>
    /// Logs ten times at 0.5 second intervals, about five seconds in total, then logs once more
    /// when done.
    /// </summary>
    System.Collections.IEnumerator TestMStartCoroutine() {
        int i = 0;
        while (i < 10) {
            i++;
            Debug.Log("-------1----------");
            yield return new WaitForSeconds(0.5f);
        }

        Debug.Log("-------2----------");
    }

    void OnRelatedGoods() {
        // The handler is registered before the panel is shown.
        EventManager.Instance.RegisterEvent(EventKey.OnRelatedGoodstItemSelect, OnSelectProductItem);
        RelatedGoods.Show(UIRoot.Instance.Center, "5bd7d55a8a580aba478b45c3", "B22");
    }

    void OnProductDetailInfo() {
        // The callback ignores the returned object, so the request's result is discarded.
        DataManager.Instance.CreateInterface().getProductDetail(param1, param2, null, (object obj) => { });
    }

    void OnMessageNoTitle() {
        // The two callbacks log param2 and param3 respectively.
        MessageNoTitle.Show(param1, param2, param3, UIRoot.Instance.Center, () => {
            Debug.Log(param2);
        }, () => {
            Debug.Log(param3);
        });
    }

    void OnMessageInput() {
        // The first callback logs param3; the second takes two arguments, ignores them, and logs
        // param4.
        MessageInput.Show(param1, param2, param3, param4, UIRoot.Instance.Center, () => {
            Debug.Log(param3);
        }, (contont, type) => {
            Debug.Log(param4);
        }, null);
    }

    void OnSelectProductItem(object obj) {
        // A non-null object of another type makes this cast throw; null passes the cast and hits
        // the early return.
        ProductItem item = (ProductItem)obj;
        if (item == null) { return; }
        Debug.Log("---------------" + item.productItemData.name);
    }

    void OnClose() {
        // activeInHierarchy is also false when a parent is inactive, in which case this call marks
        // the object active.
        UIButtons.SetActive(!UIButtons.activeInHierarchy);
    }
}
