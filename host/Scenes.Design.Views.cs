// The design scene's views, toolbar and menu (J3, J4, J11): the scene-adjust panel with its option tabs, the floating
// toolbar, the free-look camera and joystick, and the prefabs they instantiate (option button, render settings).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void DesignViews(GameObject root)
        {
            var menu = root.transform.Find("Panel_Menu").gameObject;
            var windows = root.transform.Find("LittleWindows").gameObject;
            var photo = GameObject.Find("Image_Background");
            GameObject.Find("ProductsController").GetComponent<ProductsController>().allBrightness = 1;

            // Scene adjust: the menu hides itself when it opens this panel, so the panel sits beside the menu.
            var adjust = menu.transform.Find("panal_SceneAdjust").gameObject;
            adjust.transform.SetParent(root.transform, false);
            adjust.AddComponent<Image>();
            var config = adjust.AddComponent<ConfigButtonEvent>();
            Child(Child(adjust, "anim_parent"), "anim_child");
            var tabs = Child(adjust, "Tabs", typeof(ToggleGroup)).GetComponent<ToggleGroup>();
            tabs.allowSwitchOff = true;
            Buttons(adjust, "button_Return");
            foreach (var tab in new[] { new[] { "Wall", "wall" }, new[] { "Floor", "floor" }, new[] { "Window", "curtain" } })
            {
                var button = Child(tabs.gameObject, "button_" + tab[0], typeof(Image), typeof(Toggle));
                Child(button, "Text", typeof(Text)).GetComponent<Text>().text = tab[0] == "Window" ? "Curtain" : tab[0];
                Child(button, "Icon", typeof(Image));
                button.GetComponent<Toggle>().group = tabs;
                // The option list: content three levels under the panel's first child, the title under its second.
                var panel = Child(adjust, "panal_" + tab[0]);
                Child(Child(Child(panel, "Scroll"), "Viewport"), "Content", typeof(ToggleGroup));
                Child(Child(panel, "Title"), "Text", typeof(Text)).GetComponent<Text>().text = tab[0] == "Window" ? "Curtain" : tab[0];
                panel.SetActive(false);
            }
            var notice = Child(adjust, "warningImage", typeof(Image));
            notice.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            Child(notice, "Text", typeof(Text)).GetComponent<Text>().color = new Color(1, 1, 1, 0);
            config.panal_Parent = adjust;
            config.panal_Menu = menu;
            config.panal_LittleWindows = windows;
            config.background = photo.GetComponent<Image>();

            // The floating toolbar: expand/collapse toggle, its buttons, the snapping toggle and its two notices.
            var bar = Child(root, "SusToggle", typeof(SusToggle));
            bar.transform.localPosition = new Vector3(440, 500, 0);
            var sus = bar.GetComponent<SusToggle>();
            Child(Child(bar, "totalToggle", typeof(Image), typeof(Toggle)), "icon_TotalToggle", typeof(Image));
            var buttons = Child(bar, "panal_buttons");
            sus.p_Close = new Vector3(0, 600, 0);
            sus.p_Open = new Vector3(0, -200, 0);
            buttons.transform.localPosition = sus.p_Close;
            Buttons(buttons, "clearAll", "rendersetting", "showProductsList", "freebutton", "normalbutton");
            buttons.transform.Find("normalbutton").gameObject.SetActive(false);
            var snap = Child(buttons, "xifuToggle", typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
            snap.targetGraphic = snap.GetComponent<Image>();
            snap.graphic = Child(snap.gameObject, "Checkmark", typeof(Image)).GetComponent<Image>();
            snap.graphic.enabled = false;
            foreach (var n in new[] { new[] { "xifu_Open", "Snapping on", "-300" }, new[] { "xifu_Close", "Snapping off", "-200" } })
            {
                var image = Child(bar, n[0], typeof(Image));
                image.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
                image.transform.localPosition = new Vector3(-440, float.Parse(n[2]), 0);
                Child(image, "Text", typeof(Text)).GetComponent<Text>().text = n[1];
                image.SetActive(false);
            }

            // Free look: its own camera (the main one while it is on) and the joystick.
            var free = GameObject.Find("FreeLookController").GetComponent<FreeLookController>();
            var cam = Obj("FreeCamera", typeof(Camera));
            cam.tag = "MainCamera";
            cam.GetComponent<Camera>().fieldOfView = 80;
            cam.SetActive(false);
            UnityEngine.StandIn.Runtime.Listed(cam);
            free.freeCamera = cam.GetComponent<Camera>();
            free.canvas_back = GameObject.Find("Canvas_Background");
            // While it is on, the free camera draws to the screen: the photo canvas and the render image are hidden.
            free.image_back = root.transform.Find("Panel_Render/RawImage_Render").gameObject;
            free.rotateSpeed = 0.2f;
            free.upspeed = 0.002f;
            var stick = Child(root, "joystick", typeof(Image), typeof(ETCJoystick));
            stick.SetActive(false);
            free.joystick = stick.GetComponent<ETCJoystick>();
            ViewPrefabs(windows);
        }

        static void ViewPrefabs(GameObject windows)
        {
            // An option of the wall, floor or curtain list: its toggle with the icon (child 0) and its label (child 1).
            var option = Resources.Load<GameObject>("Button").transform;
            if (option.childCount == 0)
            {
                option.Find("Toggle").GetComponent<Image>();
                option.Find("Toggle").GetComponent<Toggle>();
                option.Find("Text").GetComponent<Text>();
                option.gameObject.AddComponent<ConfigButton>().littleWindowsController = windows;
            }
            // Render settings: the brightness slider (ten times the value) and the floor texture and light direction choices.
            var setting = Resources.Load<GameObject>("Prefabs/RenderSetting").transform;
            if (setting.childCount > 0) return;
            var slider = setting.Find("slider_brightness").GetComponent<Slider>();
            slider.minValue = 1;
            slider.maxValue = 28;
            setting.Find("text_value").GetComponent<Text>();
            setting.Find("button_reset").GetComponent<Button>();
            var rs = setting.gameObject.AddComponent<RenderSettingController>();
            rs.floorTexture.AddRange(new[] { "board", "tile" });
            rs.light_direction.AddRange(new[] { "top", "left", "right" });
            rs.toggles = Choices(setting.Find("FloorTexture"), rs.floorTexture);
            rs.toggles2 = Choices(setting.Find("LightDirection"), rs.light_direction);
        }

        static Toggle[] Choices(Transform group, System.Collections.Generic.List<string> values)
        {
            return values.ConvertAll(v =>
            {
                var t = group.Find("Toggle_" + v).GetComponent<Toggle>();
                t.group = group.GetComponent<ToggleGroup>();
                return t;
            }).ToArray();
        }
    }
}
