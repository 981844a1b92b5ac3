// Scene 0 "Loading": the data manager (kept across scenes) that reads the launch data and opens the scene for it, and the loading view.
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void LoadingScene()
        {
            Obj("Manager_Elec", typeof(DataManager), typeof(ResourceManager));
            Obj("SceneDataController", typeof(SceneDataController));
            Obj("LoadingController", typeof(LoadingController));
            Obj("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            var root = Obj("UIRoot", typeof(Canvas), typeof(UIRoot), typeof(Loading));
            var view = Child(root, "LoadingImage", typeof(Image));
            var percent = Child(view, "Text_Percent", typeof(Text), typeof(LoadingPercent));
            percent.SetActive(false);
            var slider = Child(view, "Slider_Percent", typeof(Slider)).GetComponent<Slider>();
            slider.maxValue = 100;
            percent.GetComponent<LoadingPercent>().slider = slider;
            root.GetComponent<UIRoot>().LoadingImage = view.transform;
            Child(view, "Button_Return", typeof(Image), typeof(Button), typeof(ReturnButtonClickedEvent));
            Prefabs();
        }

        static GameObject Child(GameObject parent, string name, params System.Type[] scripts)
        {
            var go = Obj(name, scripts);
            if (parent.transform is RectTransform) go.AddComponent<RectTransform>();
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // Fields the scene leaves empty (the code fills them at run time): a destroyed object is null to the code and is not filled.
        static void Unwired(Component c, params string[] fields)
        {
            foreach (string name in fields)
            {
                var f = c.GetType().GetField(name);
                var go = new GameObject(name);
                Type t = f.FieldType;
                f.SetValue(c, t == typeof(GameObject) ? go : typeof(Component).IsAssignableFrom(t) ? go.AddComponent(t) : Activator.CreateInstance(t));
                Object.DestroyImmediate(go);
            }
        }

        // Prefab content the code expects but does not make itself (Find and GetComponent make a prefab's content).
        static void Prefabs()
        {
            var dialog = Resources.Load<GameObject>("Prefabs/Common/MessageNoTitle").transform;
            if (dialog.childCount == 0)
            {
                foreach (string part in new[] { "Text_Contont", "Button_Cancle/Text", "Button_GoOn/Text" }) dialog.Find(part).GetComponent<Text>();
                dialog.Find("Button_Cancle").GetComponent<Button>();
                dialog.Find("Button_GoOn").GetComponent<Button>();
            }
            var warning = Resources.Load<GameObject>("Prefabs/Panel_Warning").transform;
            if (warning.childCount > 0) return;
            warning.GetComponent<TitleWarning>();
            warning.Find("Text_Warning").GetComponent<Text>().text = "Loading failed, please try again later.";
            warning.Find("Button_MyDesigns/Text").GetComponent<Text>().text = "My designs";
            var call = warning.Find("Button_MyDesigns").GetComponent<Button>().gameObject.AddComponent<PersistentCall>();
            call.target = warning.GetComponent<TitleWarning>();
            call.method = "Mine";
        }
    }

    // Stands in for a button's onClick wired in the editor (a persistent call): the target's method on click.
    public class PersistentCall : MonoBehaviour
    {
        public Component target;
        public string method;
        void Awake() { GetComponent<Button>().onClick.AddListener(() => target.SendMessage(method)); }
    }
}
