// Scene 2 "Design": the room photo with its camera, the room box and the design's products, and the design UI.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The objects are built in order: the UI tree, the camera and background, and then the
        /// controllers. The Design parts at the end run last because DesignViews looks up
        /// "Panel_Menu", "LittleWindows", "Image_Background", "Canvas_Background",
        /// "ProductsController" and "FreeLookController" by name, and those must already exist.
        /// </summary>
        static partial void DesignScene()
        {
            Obj("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            // Adding a Canvas turns the root's Transform into a RectTransform. Child then gives
            // every descendant a RectTransform too, which is why the RectTransform casts below
            // hold.
            var root = Obj("UIRoot", typeof(Canvas), typeof(GraphicRaycaster), typeof(UIRoot), typeof(ZheDang));
            var view = Child(root, "Panel_Render");
            var render = Child(view, "RawImage_Render", typeof(RawImage), typeof(CanvasController));
            var minimapPanel = Child(root, "Panel_Minimap", typeof(Image));
            var minimap = Child(minimapPanel, "Image_Minimap", typeof(RawImage));
            var frame = Child(minimap, "Image_MinimapFrame", typeof(Image));
            // Each panel is built with all its children first and only then hidden, so that later
            // lookups under it still find them.
            minimapPanel.SetActive(false);
            var scale = Child(root, "Panel_Scale", typeof(Image));
            Child(scale, "Text_Scale", typeof(Text));
            scale.SetActive(false);
            var warning = Child(root, "Panel_ViewWarning", typeof(Image));
            Child(warning, "Text_ViewWarning", typeof(Text));
            warning.SetActive(false);
            // Buttons returns the panel itself, so the SetActive call below hides the whole button
            // panel.
            var controls = Buttons(Child(root, "Panel_ProductsController"), "button_Cancel", "button_Introduction", "button_Replace", "button_Copy", "button_Delete", "button_CustomMade", "button_Recommend");
            controls.SetActive(false);
            var introduce = Child(root, "panal_ProductIntroduce");
            introduce.SetActive(false);
            var menu = Child(root, "Panel_Menu", typeof(MenuButtonsController));
            Child(menu, "button_Quit", typeof(Button));
            Buttons(Child(menu, "panal_FourButtons"), "button_Four_SceneAdjust", "button_Four_AddProduct", "button_Four_EmptyEvery", "button_Four_SaveAndQuit");
            Child(menu, "Text_Warning", typeof(Text));
            Buttons(Child(menu, "panal_ThreeButtons"), "button_Three_AddProduct", "button_Three_EmptyEvery", "button_Three_SaveAndQuit");
            // This panel is left empty and hidden here; DesignViews reparents it to the root and
            // fills it.
            Child(menu, "panal_SceneAdjust").SetActive(false);
            Child(menu, "panal_Product").SetActive(false);
            Child(menu, "Button_resetFreeLook", typeof(Image), typeof(Button)).SetActive(false);
            var windows = Child(root, "LittleWindows", typeof(Image), typeof(LittleWindowsController));
            Buttons(Child(windows, "panal_OperationIntroduce"), "button_Close").SetActive(false);
            Buttons(Child(windows, "panal_ClearAll"), "button_Wait", "button_Sure").SetActive(false);
            Child(windows, "panal_Loading").SetActive(false);
            Buttons(Child(windows, "panal_XifuWarning"), "button_CloseXifuWarning").SetActive(false);
            var views = Buttons(Child(windows, "Panel_CanChangeView"), "button_CloseCanChangeView");
            Child(views, "Text_CanChangeView", typeof(Text)).GetComponent<Text>().text = "Swipe left or right to change the view.";
            views.SetActive(false);
            // The little windows are hidden as a whole, and each of their panels is also inactive
            // on its own.
            windows.SetActive(false);
            Child(root, "Revocation", typeof(RevocationCantroller));
            Child(root, "Top");
            Child(root, "Center");
            Child(root, "LoadingImage").SetActive(false);
            var canvas = render.GetComponent<CanvasController>();
            canvas.minimap_WithSize = (RectTransform)frame.transform;
            canvas.panal_Scale = scale;

            // The camera that draws the room into the render texture, with the room photo on a canvas behind the products.
            var cam = Obj("Main Camera", typeof(Camera), typeof(InitScene));
            // The free camera made in DesignViews also carries this tag but starts inactive, so
            // this camera is the main one at first.
            cam.tag = "MainCamera";
            var light = Obj("Directional Light");
            light.transform.localEulerAngles = new Vector3(50, 0, 0);
            var back = Obj("Canvas_Background", typeof(Canvas));
            back.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
            // With ScreenSpaceCamera, the background canvas is drawn by the main camera at a plane
            // in front of it.
            back.GetComponent<Canvas>().worldCamera = cam.GetComponent<Camera>();
            var photo = Child(back, "Image_Background", typeof(Image));
            var init = cam.GetComponent<InitScene>();
            init.image = photo.GetComponent<Image>();
            init.rawImage = render.GetComponent<RawImage>();
            init.Image_Minimap = minimap.GetComponent<RawImage>();
            init.Image_Minimap_Parent = (RectTransform)minimapPanel.transform;
            init.viewWarning = (RectTransform)warning.transform;
            init.trans_Lithting = light.transform;
            init.menuButtons = menu.GetComponent<MenuButtonsController>();
            init.littleWindowsController = windows.GetComponent<LittleWindowsController>();

            var products = Obj("ProductsController", typeof(ProductsController)).GetComponent<ProductsController>();
            products.panal_ProductsController = controls;
            products.panel_Menu = menu;
            products.panal_ProductIntroduce = introduce;
            foreach (Button b in controls.GetComponentsInChildren<Button>(true)) typeof(ProductsController).GetField(b.name).SetValue(products, b);
            var web = Child(products.gameObject, "_UniWebView", typeof(UniWebView));
            web.SetActive(false);
            products._UniWebView = web;
            products.objectLayer = LayerMask.GetMask("Default");
            // The chained assignment gives both wall fields the same mask, and the floor fields
            // below do the same. A layer at index 8, for instance, gives the mask 256.
            products.wallLayer = products.layerMask_Wall = LayerMask.GetMask("Wall");
            products.GroundLayer = products.layerMask_Ground = LayerMask.GetMask("Floor");
            products.layerMask_Ceiling = LayerMask.GetMask("Ceiling");
            // Unwired fills these fields with objects it destroys right away, so the code sees
            // them as unset.
            Unwired(products, "highControllerSlider", "relatedGoods", "old_product", "wangge");
            Unwired(Obj("ModelPool", typeof(ModelPool)).GetComponent<ModelPool>(), "theFirstProduct", "GO_ResourceTools");
            Obj("AutoSaveController", typeof(AutoSaveController));
            Unwired(Obj("PanelManager", typeof(PanelManager)).GetComponent<PanelManager>(), "productPanel");
            Obj("FreeLookController", typeof(FreeLookController));
            // Both helpers load their prefabs from Resources and return early once a prefab
            // already has children, so loading the scene again adds nothing twice.
            Prefabs();
            ProductPrefab();
            DesignViews(root);
            DesignCatalogue(root);
            DesignEditing(root);
            DesignSaving(root);
        }

        // The design scene's parts for the later jobs, one file each (Scenes.Design.Views.cs ...).
        static partial void DesignViews(GameObject root);
        static partial void DesignCatalogue(GameObject root);
        static partial void DesignEditing(GameObject root);
        static partial void DesignSaving(GameObject root);

        /// <summary>
        /// Each name becomes a child with an Image and a Button. An empty list leaves the panel
        /// unchanged, and the panel is returned so calls can be chained.
        /// </summary>
        static GameObject Buttons(GameObject panel, params string[] names)
        {
            foreach (string name in names) Child(panel, name, typeof(Image), typeof(Button));
            return panel;
        }

        // The product prefab (design and AR scenes): the box shown until its model is loaded (child 0), a trigger collider, a body and
        // highlighting; the models go under it. ProductsInfo's detail-page fields are set at run time.
        static void ProductPrefab()
        {
            var cube = Resources.Load<GameObject>("Cube");
            // Once the first call has made the Box child, this guard stops ProductsInfo and the
            // other parts being added a second time.
            if (cube.transform.childCount > 0) return;
            Unwired(cube.AddComponent<ProductsInfo>(), "image_Product", "image_Logo", "image_Feimaipin", "name", "productNum", "productPrice", "productSize", "howLong");
            cube.transform.Find("Box").GetComponent<MeshRenderer>();
            // A trigger collider reports overlaps without any collision response, and the
            // kinematic body stays put unless moved from code.
            cube.GetComponent<BoxCollider>().isTrigger = true;
            cube.GetComponent<Rigidbody>().isKinematic = true;
            cube.GetComponent<ProductHighlightingController>().OnAtbegin = false;
        }
    }
}
