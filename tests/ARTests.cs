/*
 * Drives the WeldadexAR scene through Run.Host with the "ar" launch data and a script of typed
 * input commands, then checks the returned log and what is left behind. The first test scans,
 * places, moves, turns, adds a product, takes a snapshot and saves, then follows the saved design
 * through the in-process backend to its products and uploaded snapshot. The second replaces the
 * launch product and exits, then reads the ModelPool and ProductsController singletons directly,
 * so both tests rely on scene objects outliving the Run.Host call.
 */
using System.Linq;
using Server;
using Xunit;

namespace Tests
{
    // AR mode (J15): host/launch/ar.json (sceneIndex 3, the oak dining table) in the AR scene.
    public class ARTests
    {
        /// <summary>
        /// Product ids as the backend stores them; sorted as strings the table's id comes before
        /// the sofa's, which the ordering below relies on.
        /// </summary>
        const string Table = "5bd7d55a8a580aba478b45c3", Sofa = "5bd7d55a8a580aba478b45c4";

        /// <summary>
        /// Every test here starts a fresh run of the AR scene with the same launch data, so each
        /// one begins from the scan.
        /// </summary>
        static string AR(params string[] commands) { return Run.Host("WeldadexAR", Run.Launch("ar"), commands); }

        [Fact]
        public void ScansPlacesMovesTurnsAddsASecondProductAndSavesWithTheSnapshot()
        {
            string log = AR("wait 3.7", "tree ScanGroup", "wait 4", "tree ScanTip",
                "click Button_Place", "wait 3", "click MessageOnlyClose(Clone)/Button_Close", "wait 1",
                "swipe 300 1200 900 1200", "twist 540 1200 45", "wait 1",
                "click Button_AddProduct", "wait 3", "click ProductItem", "tree ProductItem/DownTip", "wait 2", "click ProductItem", "wait 2",
                "tap 540 960", "wait 3", "click Button_TakePicture", "wait 2", "click Button_Save", "wait 1",
                "type MessageInput(Clone)/InputField Dining corner", "choose MessageInput(Clone)/Dropdown 2", "tree",
                "click MessageInput(Clone)/Button_GoOn", "wait 3");
            Assert.Contains("ScanGroup (540, 960, 0)", log);
            Assert.Contains("ScanTip (0, 0.002, 1.999)", log);
            Assert.Contains("DownTip (540, -590, 0)", log);
            // The optional group lets the height read either exactly 0 or a few millimetres above
            // it.
            Assert.Matches(@"\n  table\.obj \(1\.8, 0(\.00\d)?, 1\.999\)", log);
            Assert.Matches(@"\n  sofa\.obj \(0, 0(\.00\d)?, 1\.999\)", log);
            Assert.Contains("currentActivity.Finish()", log);

            // Single throws unless exactly one saved design carries the name typed into the input
            // field, so that name ties the save to this run.
            JObj design = Host.Program.Backend.Designs.Values.Single(d => d.Str("name") == "Dining corner");
            var products = design.Obj("options").Obj("1").Values.Cast<JObj>().OrderBy(p => p.Str("id")).ToArray();
            Assert.Equal(new[] { Table, Sofa }, products.Select(p => p.Str("id")));
            // The log shows 1.8 for the table's x; the design stores the same position as a string
            // scaled by 1000.
            Assert.Equal("1800", products[0].Obj("position").Str("x"));
            Assert.Equal("-315", products[0].Obj("rotation").Str("z"));
            // Follows the chain from the design's camera setting id to its arlayout file name,
            // then to the bytes uploaded under that name.
            byte[] snapshot = Host.Program.Backend.Uploads[Host.Program.Backend.CameraSettings[design.Str("camersetting_id")].Obj("arlayout").Str("filesrc")];
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, snapshot.Take(2));
            // The background camera drew the snapshot into a render texture that is released after it.
            Assert.True(UnityEngine.Object.FindObjectOfType<MCamera>().OnlayBackground.targetTexture == null);
        }

        [Fact]
        public void TheLaunchProductIsReplacedWhereItStandsAndExitAsksFirst()
        {
            string log = AR("wait 8", "click Button_Place", "wait 3", "click MessageOnlyClose(Clone)/Button_Close", "wait 1",
                "swipe 300 1200 900 1200", "wait 1", "click button_Replace", "wait 3", "click ProductItem", "wait 2", "click ProductItem", "wait 3",
                "click Button_Return", "wait 1", "click Button_Return", "wait 1", "tree Center", "click MessageNoTitle(Clone)/Button_Cancle", "wait 1");
            // The replaced box stays in the pool, deactivated, so the pool holds two boxes while
            // the product list holds only the new one.
            var boxes = ModelPool.Instance.TheBlueBox.Values.ToList();
            Assert.Equal(2, boxes.Count);
            Assert.False(boxes[0].gameObject.activeSelf);
            Assert.Equal(new[] { boxes[1] }, ProductsController.Instance.products);
            // The new box keeps the x the swipe gave the old one.
            Assert.Equal(1.8f, boxes[1].position.x, 3);
            Assert.True(log.IndexOf("MessageNoTitle(Clone)") < log.IndexOf("currentActivity.Finish()"));
        }
    }
}
