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

        static partial void LoadingScene();
        static partial void BoxTestScene();
        static partial void DesignScene();
        static partial void ARScene();
        static void Loading() { LoadingScene(); }
        static void BoxTest() { BoxTestScene(); }
        static void Design() { DesignScene(); }
        static void AR() { ARScene(); }

        static void Launcher()
        {
            Obj("UIRoot", typeof(Canvas), typeof(UIRoot));
            Obj("LoadingController", typeof(LoadingController));
            Obj("WeldadexMain", typeof(WeldadexMain));
        }
    }
}
