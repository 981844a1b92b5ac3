// Scene 1 "BoxTest": the photo room setup (J14): the photo, the room box over it, its handles, presets, ruler and step panels.
using System;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The whole scene is built by BoxTestRoom.Build.
        /// </summary>
        static partial void BoxTestScene() { BoxTestRoom.Build(); }

        // The scene's parts, in a class of their own so that the helpers' names stay apart from other scene files'.
        static class BoxTestRoom
        {
            /// <summary>
            /// Parented with worldPositionStays false, so the object keeps the local values later
            /// set on its RectTransform.
            /// </summary>
            static GameObject UI(string name, Transform parent, params Type[] scripts)
            {
                var go = Obj(name, scripts);
                go.AddComponent<RectTransform>();
                go.transform.SetParent(parent, false);
                return go;
            }

            /// <summary>
            /// A child named "Text" holding the given string.
            /// </summary>
            static Text Label(Transform parent, string text)
            {
                var t = UI("Text", parent, typeof(Text)).GetComponent<Text>();
                t.text = text;
                return t;
            }

            /// <summary>
            /// An Image and Button object with a "Text" label child.
            /// </summary>
            static Button Btn(string name, Transform parent, string text)
            {
                var b = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
                Label(b.transform, text);
                return b;
            }

            /// <summary>
            /// Deactivates the object and returns it, so it can wrap a creation call inline.
            /// </summary>
            static GameObject Off(GameObject go) { go.SetActive(false); return go; }

            /// <summary>
            /// Anchored to both corners with a zero size delta, so the panel fills its parent.
            /// </summary>
            static GameObject Panel(string name, Transform parent, params Type[] scripts)
            {
                var go = UI(name, parent, scripts);
                var rt = (RectTransform)go.transform;
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.one;
                rt.sizeDelta = Vector2.zero;
                return go;
            }

            public static void Build()
            {
                // Returns right after building this loading shell, so the room is only built on
                // the second load.
                if (DataManager.Instance == null)
                {
                    // Started without the Loading scene (--scene BoxTest): its part runs here first (launch data, the photo
                    // and its EXIF angle), and DataManager then loads this scene again.
                    Obj("DataManager", typeof(DataManager));
                    var shell = Obj("UIRoot", typeof(Canvas), typeof(UIRoot), typeof(ResourceManager));
                    var loading = UI("LoadingImage", shell.transform, typeof(Image));
                    UI("Text", loading.transform, typeof(Text), typeof(LoadingPercent));
                    // The loading picture that UIRoot shows during that first pass; the
                    // LoadingPercent text is its child.
                    shell.GetComponent<UIRoot>().LoadingImage = loading.transform;
                    return;
                }
                var cam = Obj("Main Camera", typeof(Camera));
                // Tagged so that Camera.main finds it.
                cam.tag = "MainCamera";

                // The room box: floor, right wall, front wall, left wall and ceiling, each a mesh with its outline, on layer 8.
                var box = Obj("Box", typeof(MeshController)).GetComponent<MeshController>();
                // A mask with only bit 8 set (256), the same layer the five faces are put on.
                box.layer = 1 << 8;
                box.b = false;
                box.settingcolor = new Color(1f, 0.8f, 0.2f);
                box.normlecolor = Color.white;
                string[] faces = { "Floor", "Wall_Right", "Wall_Front", "Wall_Left", "Ceiling" };
                var g = new GameObject[5];
                for (int i = 0; i < 5; i++)
                {
                    g[i] = Obj(faces[i], typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(LineRenderer), typeof(BoxLineRenderer));
                    g[i].transform.SetParent(box.transform, false);
                    g[i].layer = 8;
                    // Each face gets two new material instances of its own, named "Box" and
                    // "Highlight".
                    g[i].GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = "Box" }, new Material(Shader.Find("Standard")) { name = "Highlight" } };
                    var line = g[i].GetComponent<LineRenderer>();
                    // Four points looped in local space: a closed outline that moves with its
                    // face.
                    line.positionCount = 4;
                    line.loop = true;
                    line.useWorldSpace = false;
                    g[i].GetComponent<BoxLineRenderer>().wallSpace = new[] { WallSpace.Down, WallSpace.Right, WallSpace.Forword, WallSpace.Left, WallSpace.Up }[i];
                }
                // The faces are handed over in the order of the faces array.
                box.g1 = g[0]; box.g2 = g[1]; box.g3 = g[2]; box.g4 = g[3]; box.g5 = g[4];

                var back = Obj("Canvas_Background", typeof(Canvas), typeof(AdjustScreen));
                // AdjustScreen gets the Image on the background canvas.
                back.GetComponent<AdjustScreen>().background = UI("background", back.transform, typeof(Image)).GetComponent<Image>();

                var root = Obj("UIRoot", typeof(Canvas), typeof(GraphicRaycaster), typeof(UIRoot), typeof(ZheDang), typeof(CanvasOverlayEventsController));
                // Scaled as by a canvas scaler with a 2048-wide reference, which the code's offsets assume.
                var r = (RectTransform)root.transform;
                // On a 1080 by 1920 screen, k = 1080 / 2048 ≈ 0.527. The canvas is then 2048 by
                // about 3641 units, scaled back down to the screen.
                float k = Screen.width / 2048f;
                r.sizeDelta = new Vector2(2048, Screen.height / k);
                r.localScale = new Vector3(k, k, 1);
                var c = root.GetComponent<CanvasOverlayEventsController>();
                c.Offset_Height_Rular = 60;

                // Step first: turn the photo, pick a height preset; tapping the panel or Next goes on.
                var first = Panel("panal_StepFirst", r, typeof(Image), typeof(Button));
                c.panal_StepFirst = first;
                // The whole step panel is itself a Button, passed on both as the panel and as the
                // button.
                c.panel_stepfirst = first.GetComponent<Button>();
                Label(first.transform, "Turn the photo upright and pick the room's height");
                var firstButtons = UI("Buttons_StepFirst", first.transform);
                c.stepFirst_Return = Btn("stepFirst_Return", firstButtons.transform, "Back");
                c.stepFirst_Next = Btn("stepFirst_Next", firstButtons.transform, "Next");
                c.turnLeft = Btn("turnLeft", UI("Rotate_Left", first.transform).transform, "Turn left");
                c.turnRight = Btn("turnRight", UI("Rotate_Right", first.transform).transform, "Turn right");
                var group = UI("Presets", first.transform, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
                // Heights come from 2.4 + 0.4 i: 2.4, 2.8 and 3.2 for Low, Standard and High. The
                // four corners are the same for each preset, a 4 by 5 rectangle at y -1.4.
                string[] presets = { "Toggle_Low", "toggle_Default", "Toggle_High" }, names = { "Low ceiling", "Standard", "High ceiling" };
                for (int i = 0; i < 3; i++)
                {
                    var go = UI(presets[i], group.transform, typeof(Image), typeof(Toggle), typeof(ToggleSetSpaceType));
                    var toggle = go.GetComponent<Toggle>();
                    toggle.graphic = UI("Checkmark", go.transform, typeof(Image)).GetComponent<Image>();
                    UI("Icon", toggle.graphic.transform, typeof(Image));
                    Label(go.transform, names[i]);
                    // Only the middle preset, Standard, starts on; all three share one
                    // ToggleGroup.
                    toggle.isOn = i == 1;
                    toggle.group = group;
                    var preset = go.GetComponent<ToggleSetSpaceType>();
                    preset._high = 2.4f + 0.4f * i;
                    preset.v_1 = new Vector3(2, -1.4f, -1); preset.v_2 = new Vector3(2, -1.4f, 4);
                    preset.v_3 = new Vector3(-2, -1.4f, 4); preset.v_4 = new Vector3(-2, -1.4f, -1);
                }
                // Child 1 of the group is "toggle_Default", the Standard preset.
                c.toggle_Default = group.transform.GetChild(1).GetComponent<Toggle>();

                // The size labels, which open the ruler; they follow the box's edges (outside panal_Controller,
                // whose other children a pressed handle hides while the labels keep changing).
                var sizes = Panel("Panel_Size", r);
                // The four size labels start empty.
                c.height_Left = Btn("height_Left", sizes.transform, "");
                c.height_Right = Btn("height_Right", sizes.transform, "");
                c.width_Up = Btn("width_Up", sizes.transform, "");
                c.width_Down = Btn("width_Down", sizes.transform, "");

                // Step one: fit the box: edge markers (off-screen walls) and the handles.
                var controller = Off(Panel("panal_Controller", r));
                c.panal_Controller = controller;
                var title = (RectTransform)UI("Title", controller.transform, typeof(Text)).transform;
                title.GetComponent<Text>().text = "Drag the floor, walls and ceiling onto the room's edges";
                title.anchorMin = title.anchorMax = new Vector2(0.5f, 1);
                // Pinned to the top centre of the panel, 106 units below its top edge.
                title.anchoredPosition = new Vector2(0, -106);
                // "Panel" stays up (not pressable) while a face is dragged: the markers of off-screen walls.
                var marks = Panel("Panel", controller.transform);
                // The arrays are read index by index: the Down marker goes with width_Down at the
                // bottom edge, Right with height_Right at x 1024, Left with height_Left at x
                // -1024, and Up with width_Up at the top. With 1080 by 1920, the top and bottom
                // edges are at about ±1820.
                WallSpace[] walls = { WallSpace.Down, WallSpace.Right, WallSpace.Left, WallSpace.Up };
                Button[] sizeOf = { c.width_Down, c.height_Right, c.height_Left, c.width_Up };
                Vector2[] edges = { new Vector2(0, -r.sizeDelta.y / 2), new Vector2(1024, 0), new Vector2(-1024, 0), new Vector2(0, r.sizeDelta.y / 2) };
                for (int i = 0; i < 4; i++)
                {
                    var mark = UI("Drag_" + walls[i], marks.transform, typeof(Image), typeof(ImageDrag)).GetComponent<ImageDrag>();
                    mark.sign_WallSpace = walls[i];
                    mark.Button_Set_Size = sizeOf[i].gameObject;
                    mark.title_rect = title;
                    ((RectTransform)mark.transform).anchoredPosition = edges[i];
                }
                // Right and Left handles get a Tip image. The Center handle gets a Slider_Angle
                // slider limited to 0 to 45. The arrows and those panels all start off.
                foreach (WhichSide side in new[] { WhichSide.Right, WhichSide.Left, WhichSide.Center })
                {
                    var handle = UI("Handle_" + side, controller.transform, typeof(Image), typeof(UIFollow)).GetComponent<UIFollow>();
                    handle.side = side;
                    var arrows = Off(UI("Arrows", handle.transform));
                    UI("Up", arrows.transform, typeof(Image));
                    UI("Down", arrows.transform, typeof(Image));
                    handle.panel_slider = Off(UI(side == WhichSide.Center ? "Slider_Angle" : "Tip", handle.transform, side == WhichSide.Center ? typeof(Slider) : typeof(Image)));
                    if (side == WhichSide.Center) handle.panel_slider.GetComponent<Slider>().maxValue = 45;
                }

                var stepOne = Off(Panel("panal_StepOne", r));
                c.panal_StepOne = stepOne;
                var oneButtons = UI("Buttons_StepOne", stepOne.transform);
                c.stepOneButton_Return = Btn("stepOneButton_Return", oneButtons.transform, "Back");
                c.stepOneButton_Next = Btn("stepOneButton_Next", oneButtons.transform, "Finish");

                // Step two: the ruler (m/cm or ft/in) for the measured edge, with the arrow along it.
                var scale = Off(Panel("panal_SetScaleTool", r, typeof(StepTwoEventsController)));
                c.panal_SetScaleTool = scale;
                c.arrow = (RectTransform)UI("arrow", scale.transform, typeof(Image)).transform;
                var scaleButtons = UI("Buttons_SetScaleTool", scale.transform);
                c.SetScaleToolButton_Return = Btn("SetScaleToolButton_Return", scaleButtons.transform, "Back");
                c.SetScaleToolButton_Next = Btn("SetScaleToolButton_Next", scaleButtons.transform, "OK");
                var two = scale.GetComponent<StepTwoEventsController>();
                two.button_Return = c.SetScaleToolButton_Return;
                two.button_Over = c.SetScaleToolButton_Next;
                two.arrow = c.arrow;
                var ruler = UI("ScrollViewRuler", scale.transform, typeof(ScrollViewRuler)).GetComponent<ScrollViewRuler>();
                c.scrollViewRuler = ruler;
                ruler.ButtonCM = Btn("ButtonCM", ruler.transform, "m/cm");
                ruler.ButtonINCH = Btn("ButtonINCH", ruler.transform, "ft/in");
                // One picker item, 128 high: the columns show three, the middle one is the value.
                var item = UI("ScrollItem", Off(UI("Prefabs", r)).transform, typeof(Text), typeof(MScrollItem));
                ((RectTransform)item.transform).sizeDelta = new Vector2(200, 128);
                ((RectTransform)item.transform).pivot = new Vector2(0.5f, 1);
                item.GetComponent<MScrollItem>().t_value = item.GetComponent<Text>();
                // Two picker columns, 320 units apart: the first runs 0 to 12 (metres or feet),
                // the second 0 to 99.
                ruler.FirstScrollRect = Column("FirstScrollRect", ruler.transform, item, ScrollRectType.Main_M, 12, -160);
                ruler.SecondScrollRect = Column("SecondScrollRect", ruler.transform, item, ScrollRectType.Assistant_CM, 99, 160);

                c.panal_Warning = Off(Panel("panal_Warning", r, typeof(Image)));
                Label(c.panal_Warning.transform, "No size was set: the furniture may be out of scale");
                c.Warning_SetSize = Btn("Warning_SetSize", c.panal_Warning.transform, "Set size");
                c.Warning_Enter = Btn("Warning_Enter", c.panal_Warning.transform, "Finish anyway");

                c.image_Loading = Off(Panel("image_Loading", r, typeof(Image)));
                Label(UI("Bg", c.image_Loading.transform, typeof(Image)).transform, "");
                // Replaces the shell's loading picture; this one covers the setup steps.
                root.GetComponent<UIRoot>().LoadingImage = c.image_Loading.transform;
                // The code tests for its scripts with GetComponent (MeshController on panal_Controller's children).
                foreach (var go in new[] { cam, box.gameObject, back, root }) Runtime.Listed(go);
            }

            /// <summary>
            /// The viewport is 384 high, three 128-high items. Its top pivot is placed at y 192
            /// from the default centre anchor, so the view spans y 192 to -192 around the ruler's
            /// centre and the middle item sits on it.
            /// </summary>
            static MScrollRect Column(string name, Transform parent, GameObject item, ScrollRectType type, int max, float x)
            {
                var go = UI(name, parent, typeof(ScrollRect), typeof(MScrollRect));
                var view = (RectTransform)go.transform;
                view.pivot = new Vector2(0.5f, 1);
                view.sizeDelta = new Vector2(200, 384);
                view.anchoredPosition = new Vector2(x, 192);
                var content = (RectTransform)UI("Content", view).transform;
                // The content is anchored and pivoted at its top and scrolls vertically only.
                content.anchorMin = content.anchorMax = content.pivot = new Vector2(0.5f, 1);
                content.sizeDelta = new Vector2(200, 384);
                var sr = go.GetComponent<ScrollRect>();
                sr.content = content;
                sr.horizontal = false;
                var col = go.GetComponent<MScrollRect>();
                col.mScrollRect = sr;
                col.mContainerTrans = content;
                col.mItemPrefab = item;
                col.scrollRectType = type;
                col.MaxValue = max;
                return col;
            }
        }
    }
}
