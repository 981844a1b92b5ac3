// The host's scene table: each scene's root objects and the project's scripts they hold, as the code implies.
// One file a scene (Scenes.NAME.cs).
using System;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static bool registered;

        static GameObject Obj(string name, params Type[] scripts)
        {
            var go = new GameObject(name);
            foreach (Type t in scripts) go.AddComponent(t);
            return go;
        }

        public static void Register()
        {
            if (registered) return;
            registered = true;
            Runtime.AddScene(0, "Loading", Loading);
            Runtime.AddScene(1, "BoxTest", BoxTest);
            Runtime.AddScene(2, "Design", Design);
            Runtime.AddScene(3, "WeldadexAR", AR);
            Runtime.AddScene(4, "WeldadexMain", Launcher);
        }

        // The scene-attached scripts that nothing in src creates, added to the scene whose code they serve.
        static partial void Attached(string scene);
        static partial void LoadingScene();
        static partial void BoxTestScene();
        static partial void DesignScene();
        static partial void ARScene();
        static void Loading() { LoadingScene(); Attached("Loading"); }
        static void BoxTest() { BoxTestScene(); Attached("BoxTest"); }
        static void Design() { DesignScene(); Attached("Design"); }
        static void AR() { ARScene(); Attached("WeldadexAR"); }

        static void Launcher()
        {
            // ZheDang (J19) tells ProductsController when a touch is on this canvas.
            Transform ui = Obj("UIRoot", typeof(Canvas), typeof(GraphicRaycaster), typeof(UIRoot), typeof(ZheDang)).transform;
            Obj("LoadingController", typeof(LoadingController));
            // A developer scene: its DataManager wakes (launch data, translations) but is disabled, so it starts no loading.
            Obj("DataManager", typeof(DataManager)).GetComponent<DataManager>().enabled = false;
            // Scene 1 opened from here has no photo from launch data: the scene data's background image is its own art (a blank placeholder).
            var art = Resources.Load<Texture2D>("background");
            Obj("SceneDataController", typeof(SceneDataController)).GetComponent<SceneDataController>().background = Sprite.Create(art, new Rect(0, 0, art.width, art.height), new Vector2(0.5f, 0.5f));
            // The dialogs read ResourceManager (room type, name) and the related goods strip ProductsController (item type).
            Obj("ResourceManager", typeof(ResourceManager));
            Obj("ProductsController", typeof(ProductsController));
            Obj("relatedGoods", typeof(RelatedGoods)).SetActive(false);
            var main = Obj("WeldadexMain", typeof(WeldadexMain)).GetComponent<WeldadexMain>();
            main.param1 = "5bd7d55a8a580aba478b45c3";
            main.param2 = "sku";
            main.param3 = "continueDesign";
            main.param4 = "saveProduct";
            // The catalogue the launcher's buttons open, as the design scene has it (Resources keeps it for later scenes).
            CataloguePrefabs();
            // The ruler prefab's columns: metres 0..12 and centimetres 0..99.
            var ruler = Resources.Load<ScrollViewRuler>("Prefabs/ScrollViewRuler/ScrollViewRuler");
            ruler.FirstScrollRect.MaxValue = 12;
            ruler.SecondScrollRect.MaxValue = 99;
            ruler.SecondScrollRect.scrollRectType = ScrollRectType.Assistant_CM;
            // The developer buttons: Button_Close shows and hides the others under UIButtons.
            Obj("Button_Close", typeof(Button)).transform.SetParent(ui, false);
            Transform group = Obj("UIButtons").transform;
            group.SetParent(ui, false);
            foreach (string b in new[] { "AddModel", "BoxTest", "AR", "LZ_Test", "ScrollViewRuler_Show", "ScrollViewRuler_Change", "ProductPanel",
                "StartCoroutineManager", "RelatedGoods", "ProductDetailInfo", "MessageNoTitle", "MessageInput" })
                Obj("Button_" + b, typeof(Button)).transform.SetParent(group, false);
            Attached("WeldadexMain");
        }
    }
}
