// The scene-attached scripts that nothing in src creates (J19), each in the scene whose code it serves, with the values the scene sets.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.iOS;

namespace Host
{
    public static partial class Scenes
    {
        static GameObject MainCamera()
        {
            if (Camera.main != null) return Camera.main.gameObject;
            var cam = Obj("Main Camera", typeof(Camera));
            cam.tag = "MainCamera";
            return cam;
        }

        static partial void Attached(string scene)
        {
            if (scene == "WeldadexMain")
            {
                // Developer experiments beside the launcher: ground points from four clicks and L (K runs the waiting DataManager),
                // the catalogue on W, an object kept across scenes, an item moved between two children.
                MainCamera();
                Obj("Quad", typeof(MeshFilter), typeof(NewBehaviourScript1));
                Obj("ProductPanelTest", typeof(ProductPanelTest)).GetComponent<ProductPanelTest>().test = "product panel test";
                Obj("DonotDes", typeof(DonotDes));
                var stop = Obj("stop");
                Child(stop, "A");
                Child(stop, "B");
                stop.AddComponent<stop>().go = Obj("Item");
                // The height and rotate handles following an object of their own (they follow the selected product in the design scene).
                Obj("slidertest", typeof(slidertest)).transform.position = new Vector3(1, 0.5f, 2);
            }
            else if (scene == "BoxTest")
            {
                // The set-up screen's localised label and picture.
                var ui = Obj("Canvas_Localised", typeof(Canvas));
                Child(ui, "Text_Back", typeof(Text), typeof(ExtensionText)).GetComponent<ExtensionText>().key = "back";
                var image = Child(ui, "Image_Tip", typeof(Image), typeof(ExtensionImage)).GetComponent<ExtensionImage>();
                image.path = "Sprites/";
                image.key = "tip";
            }
            else if (scene == "Design")
            {
                // Experiments on the design scene's parts: the background photos on the arrow keys, an object kept over the floor,
                // the rendered room on a mesh, highlight and flashing (L, K),
                // the older handle (its selection handler is never wired), a selected button's icon, a label's background width,
                // a collapsing panel, the debug overlay, the camera's twirl effect and two that hold only inspector values.
                var cam = MainCamera();
                cam.AddComponent<TwirlScripts>();
                var test = Obj("Test", typeof(Image), typeof(Test)).GetComponent<Test>();
                test.sprites = new List<Sprite> { Resources.Load<Sprite>("Backgrounds/1"), Resources.Load<Sprite>("Backgrounds/2"), Resources.Load<Sprite>("Backgrounds/3") };
                var trigger = Obj("TriggerTest", typeof(BoxCollider), typeof(TriggerTest));
                trigger.GetComponent<TriggerTest>().layer = LayerMask.GetMask("Floor");
                trigger.layer = LayerMask.NameToLayer("Ignore Raycast");   // a test object, not a product to pick
                UnityEngine.StandIn.Runtime.Listed(trigger);   // written scene content: GetComponent<ProductsInfo>() on it is null, as in Unity
                Obj("NewBehaviourScript3", typeof(MeshFilter), typeof(MeshRenderer), typeof(NewBehaviourScript3));
                Obj("HighlightingToggle", typeof(HighlightingToggle));
                Obj("ProductsFlashingController", typeof(ProductsFlashingController));
                Unwired(Obj("ModelController", typeof(ModelController)).GetComponent<ModelController>(), "target");
                var ui = Obj("Canvas_Tests", typeof(Canvas));
                Child(Child(ui, "ChangeButtonColor", typeof(Image), typeof(Button), typeof(ChangeButtonColor)), "Image", typeof(Image));
                var label = Child(ui, "MText", typeof(Text), typeof(MText));
                ((RectTransform)label.transform).sizeDelta = new Vector2(300, 60);
                var mtext = label.GetComponent<MText>();
                mtext.widthChangeEffectObject = Child(ui, "MText_Background", typeof(Image));
                Child(ui, "InputField_MText", typeof(InputField)).GetComponent<InputField>().onValueChanged.AddListener(s => mtext.SetEffectObjectSize());
                var expand = Child(ui, "ExpandedView", typeof(Toggle), typeof(ExpandedView));
                expand.GetComponent<Toggle>().isOn = true;
                expand.GetComponent<ExpandedView>().rect = (RectTransform)Child(expand, "Panel", typeof(Image)).transform;
                Obj("DebugGUIManager", typeof(DebugGUIManager));
                Obj("SQLiteDemo", typeof(SQLiteDemo));
                Obj("NewBehaviourScript2", typeof(NewBehaviourScript2));
            }
            else if (scene == "WeldadexAR")
            {
                // The ARKit sample parts (light estimate, point cloud, editor hit test) and the touch phase counter.
                Obj("IOSUnityARAmbient", typeof(IOSUnityARAmbient));
                Obj("IOSPointCloudParticleExample", typeof(IOSPointCloudParticleExample)).GetComponent<IOSPointCloudParticleExample>().maxPointsToShow = 300;
                Obj("EditorHitTest", typeof(EditorHitTest)).GetComponent<EditorHitTest>().collisionLayerMask = LayerMask.GetMask("Floor");
                var ui = Obj("Canvas_Touches", typeof(Canvas));
                Child(ui, "OnpointerdownTest", typeof(OnpointerdownTest));
            }
        }
    }
}
