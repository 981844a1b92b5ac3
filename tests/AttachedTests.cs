/*
 * Drives scene-attached scripts in WeldadexMain, Design and WeldadexAR with typed commands, then
 * checks the log together with live components found by name. Each Run.Host call replaces the
 * scene, so later lookups through Obj and Get see only the objects of the most recent run. The
 * last test also prints a DropDownItemData tree directly, with no scene involved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // J19: the scene-attached scripts, driven by typed input in the scenes that hold them.
    public class AttachedTests
    {
        static GameObject Obj(string name) { return Host.Program.Find(name, false); }
        /// <summary>
        /// Reads a component from an object found through Obj.
        /// </summary>
        static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }

        [Fact]
        public void LauncherExperimentsAndLocalisedSetupLabels()
        {
            string log = Run.Host("WeldadexMain", Run.Launch("edit"), "tree stop", "key H", "tree ProductPanelTest",
                "tap 100 200", "tap 900 200", "tap 100 1500", "tap 900 1500", "key L", "key W", "wait 2", "tree", "key K", "wait 1");
            // The carriage returns are stripped so the expected child lines match whatever line
            // ending the log uses.
            Assert.Contains("stop (0, 0, 0)\n  A (0, 0, 0)\n  Item (0, 0, 0)\n  B (0, 0, 0)", log.Replace("\r", ""));
            Assert.Contains("text (0, 0, 0) text=\"product panel test\"", log);
            Assert.Contains("900   1500", log);
            // The four marks stand apart: the clicked point, and two metres along the ground normal and the two ground lines.
            Assert.Equal(4, log.Split('\n').Where(l => l.StartsWith("go(Clone)")).Distinct().Count());
            Assert.Contains("ProductPanel(Clone)", log);
            Assert.Contains("\"cmd\":\"bcamerasettingmax\"", log);
            Assert.Contains("(0.0, 0.0, 0.0)", log);
            Assert.Equal(new Vector3(1, 0.5f, 2), RotController.Instance.transform.position);

            // Clicks whose first plane lies nearly flat take the first way of solving for the normal, here (0, 1, -3) to within the taps' pixels.
            Assert.Contains("\n(0.0, 0.6, -1.9)", Run.Host("WeldadexMain", Run.Launch("edit"), "tap 800 300", "tap 903 258", "tap 313 158", "tap 660 774", "key L"));

            // A new run, so the lookups after it see this run's objects, not those of the runs
            // above.
            log = Run.Host("WeldadexMain", Run.Launch("edit"), "click Button_BoxTest", "tree");
            Assert.Contains("\nDonotDes (0, 0, 0)", log);
            // The expected text comes from DataManager's "back" entry rather than a fixed string,
            // so the check follows the chosen language.
            Assert.Equal(DataManager.Instance.getLanguageValue("back"), Get<Text>("Text_Back").text);
            Assert.Equal("tip-en", Get<Image>("Image_Tip").sprite.name);
        }

        [Fact]
        public void DesignExperimentsFollowKeysTouchesAndClicks()
        {
            // A single frame with no input, so the colour read next is the button image's starting
            // colour, before the click below turns it white.
            Run.Host("Design", Run.Launch("edit"), "frames 1");
            Assert.Equal(new Color(0.47f, 0.47f, 0.47f), Get<Image>("ChangeButtonColor/Image").color);
            // This second run restarts the scene, so the colour seen after it comes from the
            // click.
            string log = Run.Host("Design", Run.Launch("edit"), "key RightArrow", "key L", "swipe 400 500 700 500", "click ChangeButtonColor", "type InputField_MText hello",
                "toggle ExpandedView off", "wait 2", "tree ExpandedView");
            Assert.Equal("2", Get<Test>("Test").texture.sprite.name);
            Assert.True(Get<HighlightableObject>("ProductsFlashingController").flashing);
            Assert.NotEqual(0f, Obj("TriggerTest").transform.eulerAngles.y);
            Assert.Equal(Color.white, Get<Image>("ChangeButtonColor/Image").color);
            Assert.Equal(new Vector2(300, 60), ((RectTransform)Obj("MText_Background").transform).sizeDelta);
            Assert.Contains("Panel (540, 2416, 0)", log);
            Assert.True(Get<HighlightableObject>("HighlightingToggle").constantly);
            var mesh = Get<NewBehaviourScript3>("NewBehaviourScript3");
            Assert.Same(mesh.t, mesh.GetComponent<MeshRenderer>().material.mainTexture);
            // Unity's overloaded == counts a destroyed object as null, which a plain null check
            // would not.
            Assert.True(Get<ModelController>("ModelController").target == null);
        }

        [Fact]
        public void ARCountsTouchPhasesAndHoldsTheARKitParts()
        {
            // Two taps at the same point: each touch label then shows a count of 2.
            string log = Run.Host("WeldadexAR", Run.Launch("ar"), "tap 300 300", "tap 300 300", "tree Canvas_Touches");
            Assert.Contains("t1 (540, 960, 0) text=\"2\"", log);
            Assert.Contains("t2 (540, 960, 0) text=\"2\"", log);

            var room = new DropDownItemData("room", "1");
            room.childrens.Add(new DropDownItemData("bed", "2"));
            // Print writes each item's name and value two spaces apart, the parent before its
            // child; Run.Capture collects that output as a string.
            Assert.Equal("room  1\nbed  2\n", Run.Capture(room.Print).Replace("\r", ""));
        }
    }
}
