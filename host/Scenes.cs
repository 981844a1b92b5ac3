// The host's scene table: each scene's root objects and the project's scripts they hold, as the code implies.
using System;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    public static class Scenes
    {
        public const string Launcher = "WeldadexMain";

        static GameObject Obj(string name, params Type[] scripts)
        {
            var go = new GameObject(name);
            foreach (Type t in scripts) go.AddComponent(t);
            return go;
        }

        public static void Register()
        {
            Runtime.AddScene(4, Launcher, () =>
            {
                Obj("UIRoot", typeof(Canvas), typeof(UIRoot));
                Obj("LoadingController", typeof(LoadingController));
                var main = Obj("WeldadexMain", typeof(WeldadexMain)).GetComponent<WeldadexMain>();
                main.param1 = Environment.GetEnvironmentVariable("LAUNCHER_PARAM1") ?? "";
                main.param2 = Environment.GetEnvironmentVariable("LAUNCHER_PARAM2") ?? "";
                main.param3 = Environment.GetEnvironmentVariable("LAUNCHER_PARAM3") ?? "";
                main.param4 = Environment.GetEnvironmentVariable("LAUNCHER_PARAM4") ?? "";
            });
        }
    }
}
