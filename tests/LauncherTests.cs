using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Runs typed input through the host, as README's start command does, and returns what it printed.
    static class Run
    {
        // host/launch/NAME.json, its host/launch/ paths made absolute.
        public static string Launch(string name)
        {
            string dir = global::Host.Program.FindUp("host/launch");
            return File.ReadAllText(Path.Combine(dir, name + ".json")).Replace("host/launch/", dir + "/");
        }

        public static string NewRun() { return Path.Combine(Path.GetTempPath(), "weldadex-test-" + Guid.NewGuid().ToString("N")); }

        public static string Host(string scene, string launch, params string[] commands) { return In(NewRun(), scene, launch, string.Join("\n", commands)); }

        // The same on a given run folder, which keeps what earlier starts left there; a step is typed input or an Action doing what the UI would.
        public static string In(string run, string scene, string launch, params object[] steps)
        {
            // As a fresh app: nothing kept from an earlier run in this process (kept objects, event and gesture listeners, the catalogue's filters).
            foreach (var g in UnityEngine.StandIn.Runtime.Roots()) UnityEngine.Object.DestroyImmediate(g);
            foreach (EventKey k in Enum.GetValues(typeof(EventKey))) EventManager.Instance.RemoveListening(k);
            foreach (var t in new[] { typeof(HedgehogTeam.EasyTouch.EasyTouch), typeof(ProductPanelData), typeof(ProductCategoryManager) })
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType == t) f.SetValue(null, null);
            return Capture(() =>
            {
                global::Host.Program.Setup(launch, run);
                bool over = UnityEngine.SceneManagement.SceneManager.GetActiveScene().IsValid();
                global::Host.Program.Start(scene);
                // A scene loaded over an earlier test's is built at the end of the frame: one more frame starts it, as a fresh start does.
                if (over) global::Host.Program.Frames(1);
                foreach (object step in steps)
                    if (step is Action) ((Action)step)();
                    else global::Host.Program.Commands(new StringReader((string)step));
            });
        }

        // More typed input to the app left running.
        public static string More(params string[] commands) { return Capture(() => global::Host.Program.Commands(new StringReader(string.Join("\n", commands)))); }

        public static string Capture(Action act)
        {
            var output = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(output);
            try { act(); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }
    }

    public class LauncherTests
    {
        [Fact]
        public void EveryLauncherButtonDoesItsJob()
        {
            string log = Run.Host("WeldadexMain", Run.Launch("edit"), "click Button_LZ_Test", "wait 1", "click Button_ScrollViewRuler_Change",
                "click Button_ScrollViewRuler_Show", "tree ScrollViewRuler(Clone)", "click Button_ScrollViewRuler_Change", "tree ScrollViewRuler(Clone)",
                "click Button_ProductPanel", "wait 2", "click ProductPanel(Clone)/Button_Close", "tree ProductPanel(Clone)", "click Button_ProductPanel", "wait 2", "tree UIRoot/Center",
                "click Button_RelatedGoods", "wait 2", "click RelatedGoods(Clone)/Item_Normal(Clone)", "click Button_ProductDetailInfo", "wait 1",
                "click Button_MessageNoTitle", "click MessageNoTitle(Clone)/Button_GoOn", "click Button_MessageNoTitle", "click MessageNoTitle(Clone)/Button_Cancle",
                "click Button_MessageInput", "type MessageInput(Clone)/InputField my room", "click MessageInput(Clone)/Button_GoOn",
                "click Button_MessageInput", "click MessageInput(Clone)/Button_Cancle", "click Button_Close", "click Button_Close", "tree UIButtons");
            string[] lines = log.Split('\n').Select(l => l.Trim()).ToArray();
            // The ruler's Change button before any ruler is shown does nothing.
            Assert.DoesNotContain("Exception", log);
            Assert.Contains("v -0.6 0.71 -0.3", lines);
            // The ruler's chosen row sits one row below its columns: 3 m 7 cm, then 2 m 8 cm.
            string[] rulers = log.Split(new[] { "ScrollViewRuler(Clone) (540, 960, 0)" }, StringSplitOptions.None);
            foreach (string row in new[] { "3 m", "7 cm" }) Assert.Contains("t_value (540, 860, 0) text=\"" + row + "\"", rulers[1]);
            foreach (string row in new[] { "2 m", "8 cm" }) Assert.Contains("t_value (540, 860, 0) text=\"" + row + "\"", rulers[2]);
            Assert.Contains("ProductPanel(Clone) (inactive)", lines);
            Assert.Single(lines, l => l.StartsWith("ProductPanel(Clone) (540"));
            Assert.Contains("---------------北欧餐桌", lines);
            Assert.Contains(lines, l => l.Contains("\"getProductDetail\"") && l.Contains("\"val\":{\"detailType\":\"sku\",\"detailId\":\"5bd7d55a8a580aba478b45c3\"}"));
            Assert.Contains("\"platform_number\":\"HK478B45C3\"", log);
            Assert.Equal(new[] { "continueDesign", "sku", "saveProduct", "continueDesign" }, lines.Where(l => l == "sku" || l == "continueDesign" || l == "saveProduct"));
            Assert.Contains("UIButtons (540, 960, 0)", lines);
            // The scene each opens goes on without an exception: the room setup turns and steps on, AR places a product from the panel.
            foreach (var b in new[] { "AddModel:Loading:", "BoxTest:BoxTest:wait 3\nclick turnLeft\nclick stepFirst_Next\nwait 2",
                "AR:WeldadexAR:wait 8\nclick Button_AddProduct\nwait 3\nclick ProductItem\nwait 2\nclick ProductItem\nwait 2\nclick Button_Place\nwait 3" })
            {
                log = Run.Host("WeldadexMain", Run.Launch("edit"), "click Button_" + b.Split(':')[0], b.Split(':')[2]);
                Assert.Equal(b.Split(':')[1], UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                Assert.DoesNotContain("Exception", log);
            }
        }

        [Fact]
        public void CoroutineManagerRunsTenStepsThenReportsItRanOut()
        {
            string log = Run.Host("WeldadexMain", Run.Launch("edit"), "click Button_StartCoroutineManager", "wait 6", "click Button_Close", "tree UIButtons");
            string[] lines = log.Split('\n').Select(l => l.Trim()).ToArray();
            Assert.Equal(10, lines.Count(l => l == "-------1----------"));
            int two = Array.IndexOf(lines, "-------2----------");
            Assert.True(two > Array.LastIndexOf(lines, "-------1----------"));
            Assert.True(Array.IndexOf(lines, "------------3---------False") > two);
            Assert.Contains("UIButtons (inactive)", log);
        }
    }
}
