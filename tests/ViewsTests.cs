using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The design scene's views (J3), wall/floor/curtain options (J4), toolbar, free look and menu (J11), typed as a person would.
    public class ViewsTests
    {
        static readonly string[] Open = { "frames 300", "click button_CloseCanChangeView" };

        static string After(string log, string marker) { return log.Substring(log.IndexOf(marker, StringComparison.Ordinal)); }

        [Fact]
        public void SwipesChangeTheCameraBothWaysAroundAndPinchZoomsWithTheMinimap()
        {
            string log = Run.Host(null, Run.Launch("edit"), Open.Concat(new[] { "swipe 200 1500 800 1500", "frames 2", "tree Panel_ViewWarning", "wait 3", "tree",
                "swipe 200 1500 800 1500", "frames 2", "tree Panel_ViewWarning", "swipe 800 1500 200 1500", "frames 2", "tree Panel_ViewWarning", "wait 3",
                "pinch 540 960 200", "tree Panel_Minimap", "frames 31", "tree Panel_Scale", "swipe 540 960 740 960", "wait 3", "tree" }).ToArray());
            // Next camera: its id, pose and photo; then past the last one back to 1, and back from 1 to the last.
            Assert.Contains("Text_ViewWarning (540, 960, 0) text=\"View 2\"", log);
            Assert.Contains("Main Camera (2.3, 1.5, 0) rot=(10, 270, 0) fov=60", log);
            Assert.Contains("Image_Background (540, 960, 0) image=\"/page/lemon/NEWreadFile/read/blockid/2/filename/bg_c2_w2_f1_r1.png/height/1920/width/1080\"", log);
            string wrapped = After(log, "Main Camera (2.3");
            Assert.Contains("text=\"View 1\"", wrapped);
            Assert.Contains("text=\"View 2\"", After(wrapped, "text=\"View 1\""));
            // Twice as big: the minimap's frame half as big, then 200%; a swipe now pans the photo and keeps the camera.
            Assert.Contains("Image_MinimapFrame (335.2, 844.8, 0) scale=(0.5, 0.5, 0.5)", log);
            Assert.Contains("Text_Scale (540, 960, 0) text=\"200%\"", log);
            string panned = After(log, "text=\"200%\"");
            Assert.Contains("RawImage_Render (740, 960, 0) scale=(2, 2, 1)", panned);
            Assert.Contains("Main Camera (2.3, 1.5, 0) rot=(10, 270, 0)", panned);
            Assert.DoesNotContain("Panel_Minimap", panned);
            Assert.Contains("SusToggle (", panned);
        }

        [Fact]
        public void WallAndFloorOptionsListTheirChoicesAndLoadThePhotoForTheNewCombination()
        {
            string log = Run.Host(null, Run.Launch("edit"), Open.Concat(new[] { "click button_Four_SceneAdjust", "frames 20", "click button_Wall", "frames 5",
                "click panal_Wall/Scroll/Viewport/Content/Button(Clone)/Toggle#2", "frames 10", "tree panal_Wall", "tree warningImage", "tree Canvas_Background",
                "click button_Floor", "frames 5", "click panal_Floor/Scroll/Viewport/Content/Button(Clone)/Toggle#1", "frames 10", "tree warningImage", "tree Canvas_Background",
                "click button_Return", "frames 2", "tree panal_SceneAdjust", "tree Panel_Menu", "click button_Quit", "tree MessageNoTitle(Clone)", "click Button_Cancle" }).ToArray());
            // The seeded wall choices with their icons, the design's wall 2 on; wall 1 picked.
            Assert.Matches(@"Toggle \(540, 960, 0\) toggle=off image="".*icon_wall_2\.png.*""\n *Text .* text=""Wall1""\n.*\n *Toggle .*toggle=on image="".*icon_wall_1\.png", log);
            Assert.Contains("Text (540, 960, 0) text=\"Changed to   Wall2\"", log);
            Assert.Contains("filename/bg_c1_w1_f1_r1.png/height/1920/width/1080\"", log);
            Assert.Contains("Text (540, 960, 0) text=\"Changed to   Floor1\"", log);
            Assert.Contains("filename/bg_c1_w1_f2_r1.png/height/1920/width/1080\"", log);
            // Back with the curtain tab never opened: its list is made hidden and the menu returns.
            Assert.Contains("panal_SceneAdjust (inactive)", log);
            Assert.Contains("Panel_Menu (540, 960, 0)\n  button_Quit", log);
            Assert.DoesNotContain("Exception", log);
            // The menu's quit asks first, then the app is told to finish.
            Assert.Contains("Text_Contont (540, 960, 0) text=\"The design is not saved. Quit anyway?\"", log);
            Assert.Contains("[activity] currentActivity.Finish()", log);

            // A photo the server lacks (wall 2 in this room): the photo shown stays, the loading view goes, and the next pick asks again.
            var room = (Server.JObj)Server.Json.Clone(Host.Program.Backend.CameraSettings["5b4470e0ca982e087c8b4570"]);
            room.Obj("camerset").Obj("cache").Obj("hard_background").Obj("camera-1_curtain-1_floor-1_wall-2")["filesrc"] = "bg_missing.png";
            Host.Program.Backend.CameraSettings["5b4470e0ca982e087c8b4591"] = room;
            string wall = "click panal_Wall/Scroll/Viewport/Content/Button(Clone)/Toggle#";
            log = Run.Host(null, Run.Launch("add").Replace("5b4470e0ca982e087c8b4570", "5b4470e0ca982e087c8b4591"), Open.Concat(new[] { "click button_Four_SceneAdjust", "frames 20",
                "click button_Wall", "frames 5", wall + 1, "frames 10", "tree LittleWindows", wall + 2, "frames 10", wall + 1, "frames 10", "tree Canvas_Background" }).ToArray());
            Assert.Contains("LittleWindows (inactive)", log);
            Assert.Contains("Image_Background (540, 960, 0) image=\"/page/lemon/NEWreadFile/read/blockid/2/filename/bg_c1_w1_f1_r1.png/height/1920/width/1080\"", log);
            Assert.Equal(2, log.Split('\n').Count(l => l.StartsWith("GET ") && l.Contains("filename/bg_missing.png/")));
        }

        [Fact]
        public void ToolbarMenuAndFreeLook()
        {
            string log = Run.Host(null, Run.Launch("edit"), Open.Concat(new[] { "toggle totalToggle on", "frames 20", "tree SusToggle", "tree Revocation",
                "toggle xifuToggle on", "tree panal_XifuWarning", "click button_CloseXifuWarning", "toggle xifuToggle off", "frames 2", "tree xifu_Open", "wait 3", "tree xifu_Open",
                "toggle xifuToggle on", "toggle totalToggle off", "frames 20", "tree SusToggle",
                "click rendersetting", "tree Center", "slide slider_brightness 20", "toggle Toggle_tile on", "toggle Toggle_left on", "click Panel_BackgroundClick(Clone)",
                "tap 540 1050", "frames 3", "tree SusToggle", "click button_Cancel", "frames 2", "tree SusToggle",
                "click freebutton", "drag joystick 0 100", "swipe 300 900 500 900", "pinch 540 960 200", "swipe 300 900 300 1100 2", "frames 2", "tree" }).ToArray());
            Assert.Matches(@"panal_buttons \(980, 1260\.\d+, 0\)", log);
            Assert.Contains("Revocation (540, 960, 0)\npanal_XifuWarning (540, 960, 0)", log);
            Assert.Contains("panal_XifuWarning (540, 960, 0)", log);
            Assert.Contains("xifu_Open (540, 1160, 0)\n  Text (540, 1160, 0) text=\"Snapping on\"", log);
            Assert.Contains("xifu_Open (inactive)", log);
            Assert.False(ProductsController.Instance.use_Adsorb);
            Assert.Contains("panal_buttons (980, 2060, 0)", log);
            Assert.Contains("slider_brightness (540, 960, 0) slider=10\n    text_value (540, 960, 0) text=\"1\"", log);
            Assert.Contains("Toggle_board (540, 960, 0) toggle=on", log);
            Assert.Equal("tile", SceneDataController.Instance.floorTexture);
            Assert.Equal("left", SceneDataController.Instance.light_direction);
            Assert.All(ProductsController.Instance.products, p => Assert.Equal(59, p.GetComponent<ProductsInfo>().productItemData.Brightness));
            Assert.Contains("SusToggle (980", After(log, "SusToggle (inactive)"));
            // Free look: the joystick walks, a swipe turns, a pinch narrows, two fingers raise; the walls see-through.
            string free = After(log, "方向键抬起");
            Assert.Contains("player (0.234, 0.4, -0.187)\n  FreeCamera (-0.395, 4.6, 2.952) rot=(52.7, 168.7, 0) fov=73.3", free);
            Assert.Contains("  joystick (540, 960, 0)", free);
            Assert.DoesNotContain("Main Camera", free);
            Assert.DoesNotContain("Canvas_Background", free);
            Assert.All(FreeLookController.Instance.walls, w => Assert.Equal("FreeLookMat", w.sharedMaterial.name));

            log = Run.More("click Button_resetFreeLook", "tree player", "click normalbutton", "frames 2", "tree");
            Assert.Contains("player (0, 0, 0)\n  FreeCamera (-2.5, 4.2, 2) rot=(52.7, 128.7, 0) fov=80", log);
            Assert.Contains("Main Camera (0, 1.5, -1.8) rot=(10, 0, 0)", log);
            Assert.DoesNotContain("joystick", log);
            Assert.All(FreeLookController.Instance.walls, w => Assert.Equal("FX_Matte Shadow", w.sharedMaterial.name));

            // The "no floor" warning (shown when a placed product finds no surface) fades out over some seconds.
            UnityEngine.Object.FindObjectOfType<MenuButtonsController>().NoFloorWarning("This product goes on the floor");
            Assert.Contains("Text_Warning (540, 960, 0) text=\"This product goes on the floor\"", Run.More("frames 2", "tree Text_Warning", "wait 8"));
            Assert.Equal(0f, GameObject.Find("Text_Warning").GetComponent<Text>().color.a);

            // The menu: add product opens the catalogue; empty all asks, then clears; save and quit asks for the design's name.
            log = Run.More("click button_Four_AddProduct", "frames 2", "tree ProductPanel(Clone)", "click clearAll", "tree LittleWindows", "click button_Wait",
                "click button_Four_EmptyEvery", "click button_Sure", "frames 2", "tree", "click button_Four_SaveAndQuit", "tree MessageInput(Clone)");
            Assert.Contains("ProductPanel(Clone) (540, 960, 0)", log);
            // Clear all's dialog has one backdrop, the view hint's gone with it.
            Assert.Contains("LittleWindows (540, 960, 0)\n  ClickToCancle(Clone) (540, 960, 0)\n    warning_text (540, 960, 0)\n  panal_ClearAll (540, 960, 0)\n    button_Wait", log);
            Assert.DoesNotContain(".obj (", log);
            Assert.Empty(ProductsController.Instance.products);
            Assert.Contains("MessageInput(Clone) (540, 960, 0)", log);
        }
    }
}
