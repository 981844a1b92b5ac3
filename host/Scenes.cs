// The host's scene table: each scene's root objects and the project's scripts they hold, as the code implies.
// One file a scene (Scenes.NAME.cs).
using System;
using UnityEngine;
using UnityEngine.StandIn;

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
            Obj("UIRoot", typeof(Canvas), typeof(UIRoot));
            Obj("LoadingController", typeof(LoadingController));
            // A developer scene: its DataManager wakes (launch data, translations) but is disabled, so it starts no loading.
            Obj("DataManager", typeof(DataManager)).GetComponent<DataManager>().enabled = false;
            var main = Obj("WeldadexMain", typeof(WeldadexMain)).GetComponent<WeldadexMain>();
            main.param1 = "5bd7d55a8a580aba478b45c3";
            main.param2 = "sku";
            Attached("WeldadexMain");
        }
    }
}
