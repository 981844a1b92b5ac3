using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The phone app starting the module (J1) and the design it opens (J2), through the host as README's start command does.
    public class StartTests
    {
        const string Uid = "sal5b2a0e155ad2eb";
        [Fact]
        public void LaunchDataOpensTheDesignAndALocalDraftIsOfferedThenDropped()
        {
            // The phone app always hands launch data: without a launch file the host says so in one line and stops.
            Assert.Matches("^Host.exe needs a launch data file[^\n]*\n$", Run.Capture(() => Host.Program.Main(new[] { "--scene", "WeldadexMain" })));
            string run = Run.NewRun();
            string log = Run.In(run, null, Run.Launch("edit"), "frames 40", "tree Text_Percent", "frames 200", "tree");
            string draft = Path.Combine(Application.persistentDataPath, Uid);
            Assert.Matches("Text_Percent .* text=\"[1-9][0-9]?%\"", log);
            Assert.Contains("Main Camera (0, 1.5, -1.8)", log);
            Assert.Contains("\"tag\":\"cranberry.magicBox.designPro.visit\"", log);
            Assert.True(File.Exists(draft));
            // The hanging lamp's height (2.8 m high, 0.7 m tall) is counted from its lower edge.
            Assert.Contains("\"High\":210", File.ReadAllText(draft));

            // A draft as autosave writes it: two products of the first design, in the server's axes and millimetres.
            string products = "[{\"uid\":\"11\",\"model_Position_x\":\"500\",\"model_Position_y\":\"-1000\",\"model_Position_z\":\"0\",\"model_angle_x\":\"0\",\"model_angle_y\":\"0\",\"model_angle_z\":\"90\",\"model_scale_x\":\"1\",\"model_scale_y\":\"1\",\"model_scale_z\":\"1\",\"type\":\"sku\",\"id\":\"5bd7d55a8a580aba478b45c4\",\"brand_id\":\"BR01\",\"Scale\":100,\"Length\":100,\"Width\":100,\"Heigth\":100,\"Brightness\":29,\"High\":0},"
                + "{\"uid\":\"12\",\"model_Position_x\":\"-1000\",\"model_Position_y\":\"1000\",\"model_Position_z\":\"0\",\"model_angle_x\":\"0\",\"model_angle_y\":\"0\",\"model_angle_z\":\"0\",\"model_scale_x\":\"1\",\"model_scale_y\":\"1\",\"model_scale_z\":\"1\",\"type\":\"sku\",\"id\":\"5bd7d55a8a580aba478b45c3\",\"brand_id\":\"BR01\",\"Scale\":100,\"Length\":100,\"Width\":100,\"Heigth\":100,\"Brightness\":29,\"High\":0}]";
            string json = "{\"type\":\"update\",\"savename\":\"Draft--0101\",\"slide_page_id\":\"5b447122ca982e087c8b457f\",\"add_type\":\"soft\",\"products\":" + products + "}";
            File.WriteAllText(draft, json);
            log = Run.In(run, null, Run.Launch("edit"), "frames 5", "tree MessageNoTitle(Clone)", "click Button_Cancle", "frames 250", "tree");
            Assert.Contains("Text_Contont (540, 960, 0) text=\"You have an unsaved design. Continue editing it?\"", log);
            Assert.Contains("text=\"Cancel\"", log);
            Assert.Contains("text=\"OK\"", log);
            Assert.False(File.Exists(draft) && File.ReadAllText(draft) == json);
            Assert.Equal(4, log.Split('\n').Count(l => l.Contains(".obj (")));

            // Launch data without a type opens the slide page as a new design; a null slide page is one the server does not know;
            // a photo launch without its photo stays on the loading screen; an AR launch whose product has left the catalogue still opens.
            log = Run.Host(null, Run.Launch("edit").Replace("\"type\":\"update\",", ""), "frames 250", "tree");
            Assert.Contains("Main Camera (0, 1.5, -1.8)", log);
            Assert.Contains("\"scheme_edit_opt\":\"create\"", log);
            Assert.Equal(4, log.Split('\n').Count(l => l.Contains(".obj (")));
            log = Run.Host(null, Regex.Replace(Run.Launch("edit"), "\"slide_page_id\":\"[^\"]*\"", "\"slide_page_id\":null"), "frames 30", "tree UIRoot");
            Assert.Contains("Panel_Warning(Clone) (540, 960, 0)", log);
            log = Run.Host(null, Regex.Replace(Run.Launch("photo"), ",\"TextureBytes\":\"[^\"]*\"", ""), "frames 30");
            Assert.Contains("----GetTexturePath is NULL----", log);
            log = Run.Host(null, Run.Launch("ar").Replace("5bd7d55a8a580aba478b45c3", "5bd7d55a8a580aba478b4599"), "wait 10", "tree");
            Assert.Contains("--------DataManager LoadScene----------3", log);
            Assert.Contains("Button_Place (540, 960, 0)", log);
        }

        [Fact]
        public void AnEditOpensWithItsCameraRoomPhotoAndProducts()
        {
            string log = Run.Host(null, Run.Launch("edit"), "frames 250", "tree");
            // Camera 1 of the setting: (0, -1800, 1500) mm, tilted 80 degrees from straight down; 60 degrees wide, clips 0.1 to 50 m.
            Assert.Contains("Main Camera (0, 1.5, -1.8) rot=(10, 0, 0) fov=60 near=0.1 far=50", log);
            // The floor outline 5 x 4 m, walls and ceiling 2.8 m high.
            Assert.Contains("Down (0, 0, 0) mesh=4 bounds=(-2.5, 0, -2)..(2.5, 0, 2)", log);
            Assert.Contains("0 (0, 0, 0) mesh=4 bounds=(-2.5, 0, -2)..(-2.5, 2.8, 2)", log);
            Assert.Contains("2 (0, 0, 0) mesh=4 bounds=(2.5, 0, -2)..(2.5, 2.8, 2)", log);
            Assert.Contains("Up (0, 0, 0) mesh=4 bounds=(-2.5, 2.8, -2)..(2.5, 2.8, 2)", log);
            // Wall 2, floor 1, curtain 1 of camera 1, and the other camera's photo loaded beside it; the view 16:9 in 2048 wide.
            Assert.Contains("Image_Background (540, 960, 0) image=\"/page/lemon/NEWreadFile/read/blockid/2/filename/bg_c1_w2_f1_r1.png/height/1920/width/1080\"", log);
            Assert.Contains("GetBackgroundPath:bg_c2_w2_f1_r1.png", log);
            Assert.Contains("RawImage_Render (540, 960, 0) texture=2048x1152 size=2048x1152", log);
            // Each product where the design put it, its box hidden once its textured mesh is in.
            Assert.Matches(@"\d+ \(-1\.2, 2\.8, -0\.6\)\n  Box .* hidden\n  lamp\.obj .*\n.*\n      lamp .* mesh=48 .*tex_black\.png", log);
            Assert.Matches(@"\d+ \(-1\.2, 0, -0\.6\) rot=\(0, 270, 0\)\n  Box .* hidden\n  table\.obj .*\n.*\n      table .* mesh=120 .*tex_oak\.png", log);
            Assert.Matches(@"\d+ \(0, 1\.5, 2\)\n  Box .* hidden\n  frame\.obj .*\n.*\n      frame .* mesh=24 .*tex_canvas\.png", log);
            Assert.Matches(@"\d+ \(0, 0, 1\.5\)\n  Box .* hidden\n  sofa\.obj .*\n.*\n      sofa .* mesh=96 .*tex_fabric\.png", log);

            // A copy of the sofa placed once every product of the design has started loading (as a related goods pick places one) loads too.
            Action place = () =>
            {
                for (int i = 0; i < 600 && !(ModelPool.Instance != null && ModelPool.Instance.activeIndex > 0 && ModelPool.Instance.activeIndex == ModelPool.Instance.ProductItemDatas.Count); i++)
                    Host.Program.Frames(1);
                ProductItemData copy = ModelPool.Instance.ProductItemDatas.Single(d => d.id == "5bd7d55a8a580aba478b45c4").Clone();
                copy.uid = 7;
                ModelPool.Instance.CreateBlueBox(copy);
                ModelPool.Instance.AddDaata(copy);
            };
            log = Run.In(Run.NewRun(), null, Run.Launch("edit"), place, "frames 100", "tree");
            Assert.Matches(@"\n7 \(0, 0, 1\.5\)\n  Box .* hidden\n  sofa\.obj", log);

            // A room of three corners, and an L-shaped one of six (from its inner corner): each opens, its floor with one UV a corner.
            foreach (int[] outline in new[] { new[] { -2500, 2000, -2500, -2000, 2500, -2000 }, new[] { 0, 0, 0, 2000, -2500, 2000, -2500, -2000, 2500, -2000, 2500, 0 } })
            {
                var room = (Server.JObj)Server.Json.Clone(Host.Program.Backend.CameraSettings["5b4470e0ca982e087c8b4570"]);
                var point = new Server.JObj();
                for (int i = 0; i < outline.Length / 2; i++) point[(i + 1).ToString()] = new Server.JObj { { "x", outline[2 * i].ToString() }, { "y", outline[2 * i + 1].ToString() } };
                room.Obj("perspective")["point"] = point;
                string id = "5b4470e0ca982e087c8b45" + (70 + outline.Length);
                Host.Program.Backend.CameraSettings[id] = room;
                log = Run.Host(null, Run.Launch("add").Replace("5b4470e0ca982e087c8b4570", id), "frames 250", "tree");
                Assert.DoesNotContain("Exception", log);
                Assert.Contains("\nUp (0, 0, 0) mesh=" + outline.Length / 2, log);
                Assert.Equal(outline.Length / 2, ProductsController.Instance.wangge.transform.Find("_Down").GetComponent<MeshFilter>().sharedMesh.uv.Length);
            }
        }

        [Fact]
        public void ASlidePageTheServerDoesNotKnowShowsTheWarningPanel()
        {
            string log = Run.Host(null, Run.Launch("edit").Replace("5b447122ca982e087c8b457f", "5b447122ca982e087c8b4599"), "frames 30", "tree UIRoot", "click Button_MyDesigns", "wait 1", "tree");
            Assert.Contains("[answer] {\"err\":404,\"errmsg\":\"slide page 5b447122ca982e087c8b4599 not found\"", log);
            Assert.Contains("  Panel_Warning(Clone) (540, 960, 0)\n    Text_Warning (540, 960, 0) text=\"Loading failed, please try again later.\"", log);
            Assert.DoesNotContain("LoadingImage", log.Substring(log.IndexOf("UIRoot (")));
            // The phone app closes the module's activity on Finish: the run ends there.
            Assert.EndsWith("[activity] currentActivity.Finish()" + System.Environment.NewLine, log);
        }
    }
}
