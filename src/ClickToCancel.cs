/*
 * Treats a short tap on empty scene space as a command: with a product selected it deselects it,
 * otherwise it toggles the menu. A tap is a press and release under 0.2 s apart and under 10
 * pixels apart, where the ray through the converted release point hits nothing on objectLayer
 * within 100 units and the pointer is not over GUI. The showbuttons button calls the same toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class ClickToCancel : MonoBehaviour {
    public Vector3 pointer;
    private bool pointerDown;
    public float ti = 0;
    private float ti2;
    public LayerMask objectLayer;
    private Vector2 beginpoint = new Vector2();
    private Vector2 endpoint = new Vector2();

    public GameObject panal_menu;
    public Button showbuttons;

    public bool menu_show = true;

    private bool is_return = false;

    void Awake() {

    }

    // Use this for initialization
    void Start() {
        MenuButtonsController menuButtons = UIRoot.Instance.GetComponentInChildren<MenuButtonsController>();
        if (menuButtons) {
            panal_menu = menuButtons.gameObject;
        }
        if (showbuttons) {
            showbuttons.onClick.AddListener(HandlerButtons);
        }
    }

    // Update is called once per frame
    void Update() {
        //return if the pointer is over the UI
        if (ZheDang.Instance.CheckGuiRaycastObjects()) {
            // The flag is cleared only at the end of a full Update, so the first frame after the
            // pointer leaves the GUI still skips click handling.
            is_return = true;
            return;
        }
        //listen for click
        if (Input.GetMouseButton(0) && !is_return) {
            ti += Time.deltaTime;
        }

        if (Input.GetMouseButtonDown(0) && !is_return) {
            beginpoint = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(SceneDataController.Instance.ScreenVectorChange(Input.mousePosition));
            RaycastHit hit;
            // A press on an object returns before pointer and ti are reset.
            if (Physics.Raycast(ray, out hit, 100, objectLayer))
                return;

            pointer = Input.mousePosition;
            ti = 0;
        } else if (Input.GetMouseButtonUp(0) && !is_return) {
            endpoint = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(SceneDataController.Instance.ScreenVectorChange(Input.mousePosition));
            RaycastHit hit;
            // Example: held 0.15 s and moved 6 pixels with nothing hit counts as a tap; 0.25 s or
            // 12 pixels does not.
            if (ti < 0.2f && Vector2.Distance(beginpoint, endpoint) < 10 && !Physics.Raycast(ray, out hit, 100, objectLayer)) {
                if (ProductsController.Instance.CurrentProduct) {
                    // 修改小窗口取消物体UI效果
                    CancelSelectBehaviour cancelSelect= new CancelSelectBehaviour();
                    var tr = ProductsController.Instance.CurrentProduct;
                    // CancelSelectBehaviour gets the product plus two callbacks, one setting it
                    // back as current and one clearing it.
                    cancelSelect.Init(tr, (Transform obj) => { ProductsController.Instance.CurrentProduct = obj; }, (Transform obj) => { ProductsController.Instance.CurrentProduct = null; });
                    ProductsController.Instance.CurrentProduct = null;
                } else {
                    HandlerButtons();
                }
            }
        }
        is_return = false;
    }
    void HandlerButtons() {
        menu_show = !menu_show;
        UIRoot.Instance.XuanfuAnNiuShow = menu_show;
        if (panal_menu) {
            panal_menu.SetActive(menu_show);
            RevocationCantroller.Instance.revocationButton.gameObject.SetActive(menu_show);
            RevocationCantroller.Instance.recoverButton.gameObject.SetActive(menu_show);
        }
        if (showbuttons) {
            // showbuttons is visible exactly when the menu is hidden, so clicking it brings the
            // menu back.
            showbuttons.gameObject.SetActive(!menu_show);
        }
    }
}
