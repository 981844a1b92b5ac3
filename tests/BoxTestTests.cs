using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    // The photo room setup (J14), from --scene BoxTest with sceneIndex 1 launch data and host/launch/room.jpg
    // (640x480, EXIF: turn 90 degrees): the scene first does the Loading scene's part, then opens on the photo.
    public class BoxTestTests
    {
        // Run.Host keeps no DataManager or other kept object from another run: this scene then starts with the Loading scene's part.
        static string Open(params string[] commands) { return Run.Host("BoxTest", Run.Launch("photo"), new[] { "wait 5" }.Concat(commands).ToArray()); }

        // The last centimetres a size label showed in `tree`.
        static int Cm(string log, string label)
        {
            var m = Regex.Matches(log, label + @" \([^)]*\)[^\n]*\s+Text \([^)]*\) text=""(\d+)cm""");
            return int.Parse(m[m.Count - 1].Groups[1].Value);
        }

        static double D(Server.JObj o, string key) { return double.Parse(o.Str(key), CultureInfo.InvariantCulture); }

        [Fact]
        public void FittedBoxAndRulerHeightBecomeTheNewCameraSettingAndTheDesignOpensOnIt()
        {
            string log = Open("click stepFirst_Next", "wait 1",
                "swipe 540 470 540 450", "swipe 100 960 60 960", "drag Drag_Left 40 0",
                "drag Handle_Right -30 0", "drag Handle_Center 0 20", "tree Panel_Size",
                "click height_Left", "wait 1", "drag FirstScrollRect 0 -67.5", "wait 0.5", "drag SecondScrollRect 0 3847.5", "wait 0.5",
                "click SetScaleToolButton_Next", "tree Panel_Size", "click stepOneButton_Next", "wait 2");
            Assert.Contains("[activity] currentActivity.GetEXIFInfo(", log);
            Assert.Contains("size:75", log);
            Assert.Contains("ValueM:2 ValueCM:70 ValueINFT:8 ValueINCH:10", log);
            Assert.Equal(270, Cm(log, "height_Left"));
            Assert.Equal("Design", SceneManager.GetActiveScene().name);

            Server.Backend backend = global::Host.Program.Backend;
            Server.JObj cs = backend.CameraSettings[SceneDataController.Instance._id], per = cs.Obj("arlayout").Obj("perspective");
            double scale = D(per, "proportion");
            Assert.Equal(2.70, D(per, "top") / 1000 / scale, 3);
            Server.JObj p2 = per.Obj("point").Obj("2"), p3 = per.Obj("point").Obj("3");
            double width = Math.Sqrt(Math.Pow(D(p2, "x") - D(p3, "x"), 2) + Math.Pow(D(p2, "y") - D(p3, "y"), 2)) / 10 / scale;
            Assert.Equal(Cm(log, "width_Up"), width, 0);
            Server.JObj set = cs.Obj("camerset");
            Assert.Equal("480", set.Str("width"));
            Assert.Equal("640", set.Str("height"));
            Assert.True(backend.Uploads.ContainsKey(backend.Photos[set.Str("user_photo")].Str("filename")));

            // The photo on its side (turned 90 degrees, then twice left to 270) has its turn buttons turned with it.
            log = Open("click turnLeft", "click turnLeft", "tree Rotate_Left");
            Assert.Contains("\nRotate_Left (605.391, 986.895, 0) rot=(0, 0, 90)", log);
        }

        [Fact]
        public void RulerConvertsBetweenMetresAndFeetAndShowsTheChosenUnitsWhenOpenedAgain()
        {
            Open("click stepFirst_Next", "wait 1", "click height_Right", "wait 1", "click ButtonINCH", "wait 0.2");
            ScrollViewRuler ruler = UnityEngine.Object.FindObjectOfType<ScrollViewRuler>();
            Assert.Equal(new[] { 9, 2 }, new[] { ruler.FirstScrollRect.CurrentValue, ruler.SecondScrollRect.CurrentValue });
            string log = Run.More("drag SecondScrollRect 0 560", "wait 1.5");
            // The column comes to rest on the chosen item, 128 high.
            Assert.Equal((ruler.SecondScrollRect.CurrentValue - ruler.SecondScrollRect.MinValue) * 128f, ruler.SecondScrollRect.mContainerTrans.localPosition.y, 1);
            log += Run.More("click SetScaleToolButton_Next", "tree height_Right");
            Assert.Contains("ValueM:2 ValueCM:99 ValueINFT:9 ValueINCH:10", log);
            Assert.Equal(299, Cm(log, "height_Right"));
            Run.More("click height_Right", "wait 0.5");
            Assert.Equal(new[] { 9, 9 }, new[] { ruler.FirstScrollRect.CurrentValue, ruler.SecondScrollRect.CurrentValue });
            Run.More("click ButtonCM", "wait 0.2");
            Assert.Equal(new[] { 2, 99 }, new[] { ruler.FirstScrollRect.CurrentValue, ruler.SecondScrollRect.CurrentValue });
            // At 0 m the centimetres go up to 30, feet and inches with them; at 0 ft the inches go up to 11, the centimetres with them.
            Run.More("drag SecondScrollRect 0 -5400", "wait 1.5", "drag FirstScrollRect 0 -135", "wait 1.5");
            Assert.Equal(new[] { 0, 30, 0, 11 }, new[] { ruler.ValueM, ruler.ValueCM, ruler.ValueINFT, ruler.ValueINCH });
            log = Run.More("click ButtonINCH", "wait 0.5", "drag FirstScrollRect 0 67.5", "wait 1.5", "drag SecondScrollRect 0 -405", "wait 1.5",
                "drag FirstScrollRect 0 -67.5", "wait 1.5", "click SetScaleToolButton_Next", "tree height_Right");
            Assert.Equal(27, Cm(log, "height_Right"));
        }

        [Fact]
        public void FinishingWithoutASizeSendsTheOutlineDrawnOnTheFloorWithThePresetScale()
        {
            Open("toggle Toggle_High on", "click stepFirst_Next", "wait 1",
                "swipe 540 1450 540 1470", "drag Handle_Left 20 0", "drag Handle_Center 0 -20");
            MeshController box = MeshController.Instance;
            // A face dragged again rebuilds the faces, each new mesh taking the place of the one before, which goes.
            Mesh before = box.g1.GetComponent<MeshFilter>().sharedMesh;
            Run.More("swipe 540 960 540 950");
            Assert.True(before == null && box.g1.GetComponent<MeshFilter>().sharedMesh != null);
            Transform root = box.g1.transform.root;
            var floor = new Vector3[4];
            box.g1.GetComponent<LineRenderer>().GetPositions(floor);
            floor = floor.Select(v => box.g1.transform.TransformPoint(v)).ToArray();
            float high = box.high, yaw = root.eulerAngles.y, pitch = Camera.main.transform.eulerAngles.x;
            Assert.NotEqual(0f, yaw);
            // The view has the turned photo's shape (480 x 640) within its margins.
            Assert.Equal(480 / 640f, Camera.main.aspect, 3);

            Assert.Contains("panal_Warning", Run.More("click stepOneButton_Next", "tree UIRoot"));
            Run.More("click Warning_Enter", "wait 2");
            Server.JObj cs = global::Host.Program.Backend.CameraSettings[SceneDataController.Instance._id], per = cs.Obj("arlayout").Obj("perspective");
            Assert.Equal(3.2 / 2.8, D(per, "proportion"), 4);
            for (int i = 0; i < 4; i++)
            {
                Server.JObj p = per.Obj("point").Obj((i + 1).ToString());
                Assert.Equal(floor[i].x * 1000, D(p, "x"), 1);
                Assert.Equal(floor[i].z * 1000, D(p, "y"), 1);
            }
            Assert.Equal(floor[0].y * 1000, D(per, "bottom"), 1);
            Assert.Equal(high * 1000, D(per, "top"), 1);
            Assert.Equal(-yaw, D(per.Obj("rotation"), "y"), 2);
            Assert.Equal(90 - pitch, D(cs.Obj("camerset").Obj("camera_setting").Obj("1").Obj("rotation"), "x"), 2);

            // With the server out of reach the photo cannot be sent: the failure shows at once, and again on finishing.
            Server.Backend backend = global::Host.Program.Backend;
            int port = backend.Port;
            bool down = false;
            try
            {
                string log = Run.In(Run.NewRun(), "BoxTest", Run.Launch("photo"), "wait 5", (Action)(() => { backend.Stop(); down = true; }), "click stepFirst_Next", "frames 2", "tree UIRoot",
                    (Action)(() => { backend.Listen(port); down = false; }), "wait 2", "click stepOneButton_Next", "click Warning_Enter", "tree UIRoot");
                Assert.Equal(2, Regex.Matches(log, @"WarningMessage\(Clone\) .*\n    Text_Contont .* text=""Upload failed""").Count);
            }
            finally { if (down) backend.Listen(port); }
        }
    }
}
