// Scene 3 "WeldadexAR": the ARCore camera that holds WeldadexAR, the AR button bar, the floor and reticle, the product controllers.
using GoogleARCore;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static GameObject ARChild(GameObject parent, string name, bool active, params System.Type[] scripts)
        {
            var go = Child(parent, name, scripts);
            go.SetActive(active);
            return go;
        }

        // The rotate handle sits on its own layer (the project's interaction layer), which product picking leaves out.
        const int ARHandleLayer = 11;
        static void ARPrefabs()
        {
            var rot = Resources.Load<RotController>("Prefabs/Tube001");
            rot.gameObject.layer = ARHandleLayer;
            rot.layer = 1 << ARHandleLayer;
            DialogPrefabs();
            ProductPrefab();
        }

        // The dialogs' buttons and input field and the error toast hold a Text child, which the code reads (AR and design scenes).
        static void DialogPrefabs()
        {
            Resources.Load<MessageInput>("Prefabs/Common/MessageInput");
            Resources.Load<MessageNoTitle>("Prefabs/Common/MessageNoTitle");
            foreach (string path in new[] { "MessageInput/InputField/Placeholder", "MessageInput/Button_Cancle/Text", "MessageInput/Button_GoOn/Text",
                "MessageNoTitle/Button_Cancle/Text", "MessageNoTitle/Button_GoOn/Text" })
                Resources.Load<GameObject>("Prefabs/Common/" + path.Substring(0, path.IndexOf('/'))).transform.Find(path.Substring(path.IndexOf('/') + 1)).GetComponent<Text>();
            Resources.Load<GameObject>("ErrMsg").transform.Find("Text").GetComponent<Text>();
        }

        static partial void ARScene()
        {
            // Started with --scene WeldadexAR: what scene 0 leaves (the kept DataManager, which then prepares the AR product).
            if (DataManager.Instance == null)
                Obj("Manager_Elec", typeof(DataManager), typeof(ResourceManager));

            var ui = Obj("UIRoot", typeof(Canvas), typeof(GraphicRaycaster), typeof(UIRoot), typeof(ZheDang));
            Obj("EventSystem", typeof(EventSystem));
            ARChild(ui, "FirstTip", true, typeof(Image));
            ARChild(ui, "ScanGroup", false, typeof(Image));
            ARChild(ui, "AddProductTip", false, typeof(Image));
            ARChild(ARChild(ui, "LoadingImage", false, typeof(Image)), "Text", false, typeof(Text));
            ARChild(ui, "Image", false, typeof(Image));
            var bar = ARChild(ui, "PanelARButton", false, typeof(ARButtonPanel));
            var menu = ARChild(bar, "buttonPanelThree", false, typeof(ButtonPanelThree));
            ARChild(ARChild(bar, "Button_Return", true, typeof(Image), typeof(Button)), "Text", true, typeof(Text));

            var cam = Obj("First Person Camera", typeof(Camera), typeof(ARCoreSession), typeof(ARCoreBackgroundRenderer), typeof(MCamera),
                typeof(AndroidPointcloudVisualizer), typeof(ModelTouch), typeof(WeldadexAR));
            cam.tag = "MainCamera";
            // The phone held at 1.4 m, looking 35 degrees down: the centre ray meets the floor 2 m ahead.
            cam.transform.position = new Vector3(0, 1.4f, 0);
            cam.transform.rotation = Quaternion.Euler(35, 0, 0);
            ARChild(cam, "Camera", false, typeof(Camera));
            int floor = LayerMask.NameToLayer("Floor");
            cam.GetComponent<WeldadexAR>().FloorLayer = 1 << floor;
            cam.GetComponent<ModelTouch>().layerMask = LayerMask.GetMask("Default");

            var ground = Obj("Ground", typeof(BoxCollider));
            ground.layer = floor;
            ground.GetComponent<BoxCollider>().size = new Vector3(1000, 0.001f, 1000);
            ARChild(ground, "Ground_wangge", true, typeof(MeshFilter), typeof(MeshRenderer));
            ground.SetActive(false);
            // The reticle: a 10 m plane that WeldadexAR scales to the product's footprint; its label faces the camera.
            // FingerTouchAR stays off: nothing sets its Activate (placed products move and turn through ProductsController).
            var tip = Obj("ScanTip", typeof(BoxCollider), typeof(FingerTouchAR));
            tip.GetComponent<BoxCollider>().size = new Vector3(10, 0.001f, 10);
            ARChild(tip, "Label", true, typeof(Text), typeof(ARUIController));
            tip.SetActive(false);

            ARPrefabs();
            CataloguePrefabs();
            var pc = Obj("ProductsController", typeof(ProductsController), typeof(ModelPool), typeof(RevocationCantroller), typeof(PanelManager));
            var products = pc.GetComponent<ProductsController>();
            products.productItemType = ProductItemType.DownTip;
            products.panal_ProductsController = menu;
            products.objectLayer = LayerMask.GetMask("Default");
            products.jiaohuLayer = 1 << ARHandleLayer;
            products.GroundLayer = products.layerMask_Ground = 1 << floor;
            Unwired(products, "highControllerSlider", "relatedGoods", "old_product");
            Unwired(pc.GetComponent<PanelManager>(), "productPanel");
            Unwired(pc.GetComponent<ModelPool>(), "theFirstProduct", "GO_ResourceTools");
            Unwired(bar.GetComponent<ARButtonPanel>(), "MessageInput");
        }
    }
}
