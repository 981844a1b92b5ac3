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
        public static string Host(string scene, string launch, params string[] commands)
        {
            var output = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(output);
            // As a fresh app: nothing kept from an earlier run in this process (kept objects, event and gesture listeners, the catalogue's filters).
            foreach (var g in UnityEngine.StandIn.Runtime.Roots()) UnityEngine.Object.DestroyImmediate(g);
            foreach (EventKey k in Enum.GetValues(typeof(EventKey))) EventManager.Instance.RemoveListening(k);
            foreach (var t in new[] { typeof(HedgehogTeam.EasyTouch.EasyTouch), typeof(ProductPanelData), typeof(ProductCategoryManager) })
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType == t) f.SetValue(null, null);
            try
            {
                global::Host.Program.Setup(launch, Path.Combine(Path.GetTempPath(), "weldadex-test-" + Guid.NewGuid().ToString("N")));
                global::Host.Program.Start(scene);
                global::Host.Program.Commands(new StringReader(string.Join("\n", commands)));
            }
            finally { Console.SetOut(old); }
            return output.ToString();
        }
    }

    public class LauncherTests
    {
        [Fact]
        public void CoroutineManagerRunsTenStepsThenReportsItRanOut()
        {
            string log = Run.Host("WeldadexMain", null, "click Button_StartCoroutineManager", "wait 6", "click Button_Close", "tree UIButtons");
            string[] lines = log.Split('\n').Select(l => l.Trim()).ToArray();
            Assert.Equal(10, lines.Count(l => l == "-------1----------"));
            int two = Array.IndexOf(lines, "-------2----------");
            Assert.True(two > Array.LastIndexOf(lines, "-------1----------"));
            Assert.True(Array.IndexOf(lines, "------------3---------False") > two);
            Assert.Contains("UIButtons (inactive)", log);
        }
    }
}
