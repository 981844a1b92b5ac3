using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // The catalogue (J5) and placing its products (J6) in the design of host/launch/edit.json.
    public class CatalogueTests
    {
        static readonly string[] Open = { "frames 300", "click button_CloseCanChangeView", "click button_Four_AddProduct", "wait 1" };

        // The product names of each "tree ScrollRect_Product", in order.
        static string[][] Lists(string log)
        {
            return Regex.Matches(log, @"^ScrollRect_Product \(.*\n((?: .*\n)*)", RegexOptions.Multiline).Cast<Match>()
                .Select(m => Regex.Matches(m.Groups[1].Value, "tname .* text=\"(.*)\"").Cast<Match>().Select(n => n.Groups[1].Value).ToArray()).ToArray();
        }

        static string[] Requests(string log) { return log.Split('\n').Where(l => l.StartsWith("[request]") && l.Contains("newproductlist")).ToArray(); }

        [Fact]
        public void FiltersByKeywordFunctionBrandLifestyleAndModuleAndPagesToTheEnd()
        {
            string log = Run.Host(null, Run.Launch("edit"), Open.Concat(new[] {
                "drag ScrollRect_Product 0 4000", "wait 1", "drag ScrollRect_Product 0 2000", "frames 3", "tree ScrollRect_Product", "tree NoMoreObject",
                "click toTop", "tree ScrollRect_Product", "tree ProductPanel(Clone)/BtnFunction",
                "click Button_Search", "wait 1", "type InputField_Search", "type InputField_Search Oak", "wait 1", "tree ScrollRect_Product",
                "click Button_Search", "type InputField_Search zebra", "wait 1", "tree EmptyObject",
                "click Button_Search", "wait 1", "tree Grid_Tips", "click Oak", "wait 1", "click BtnSearch", "wait 1",
                "click BtnFunction", "click 餐桌", "wait 1", "tree ScrollRect_Product",
                "click BtnBrandAll", "click 山核桃家居", "click 北欧原木", "wait 1", "tree ScrollRect_Product",
                "click Button_Close", "click button_Four_AddProduct", "wait 1", "tree FilteritemsTwo",
                "click BtnFunction", "click Toggle_Ornaments", "click 吊灯", "wait 1", "tree ScrollRect_Product",
                "click Btn_Collection", "tree DelayedMessage(Clone)",
                "click BtnFunction", "click Toggle_Furniture", "click Furniture/btn_all", "wait 1", "tree ScrollRect_Product",
                "click BtnBrandAll", "click 山核桃家居", "click LiefStyleItemGroup(Clone)/Grid/LiefStyleItem", "wait 1", "click BtnFunction", "click 柜架", "wait 1",
                "tree ScrollRect_Product" }).ToArray());
            string[][] lists = Lists(log);
            Assert.Equal(17, lists[0].Length);
            Assert.Equal(new[] { "玄关鞋柜", "组合储物柜" }, lists[0].Skip(15));
            Assert.Contains("NoMoreObject (540, 960, 0) text=\"No more products\"", log);
            var tops = Regex.Matches(log, @"\nScrollRect_Product .*\n  Content (\(.*?\))").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "(540, 5360, 0)", "(540, 1660, 0)" }, tops.Take(2));
            // To-top brings back the full function button in place of the compact bar.
            Assert.Contains("\nBtnFunction (540, 960, 0) text=\"All furniture\"", log);
            Assert.Equal(new[] { "新中式转角沙发", "橡木茶几", "大理石茶几", "橡木餐桌", "圆形餐桌", "实木书柜", "橡木电视柜", "玄关鞋柜" }, lists[2]);
            Assert.Contains("EmptyObject (540, 960, 0) text=\"No matching products\"", log);
            Assert.Matches(@"Grid_Tips .*\n  zebra .*\n    Text .* text=""zebra""\n  Oak .*\n    Text .* text=""Oak""\n(?!  )", log);
            Assert.Equal("Oak,zebra", DBFileManager.GetSingle().GetSetValue("Search"));
            Assert.Equal(new[] { "橡木餐桌", "北欧餐桌", "胡桃木餐桌", "圆形餐桌", "岩板餐桌" }, lists[3]);
            Assert.Equal(new[] { "橡木餐桌" }, lists[4]);
            Assert.Equal(new[] { "北欧吊灯", "玻璃吊灯" }, lists[5]);
            // "All furniture" in the function overlay lists all furniture again; a lifestyle group's "all" entry keeps the group.
            Assert.Equal(lists[0].Take(15), lists[6]);
            Assert.Equal(new[] { "餐边柜" }, lists[7]);
            Assert.Contains("text=\"Coming soon\"", log);
            // Reopened with a brand chosen (the "all brands" label hidden): the bar shows it and nothing throws.
            Assert.Matches(@"FilteritemsTwo .*\n  BtnBrand .* text=""山核桃家居""\n  BtnlifeStyle .* text=""北欧原木""", log);
            Assert.DoesNotContain("Exception", log);

            // Each filter reaches the backend as the request's parameters; the empty search asks nothing.
            string[] requests = Requests(log);
            Assert.Equal(13, requests.Length);
            Assert.Equal(new[] { "\"page\":0", "\"page\":1", "\"page\":2" }, requests.Take(3).Select(r => Regex.Match(r, "\"page\":\\d").Value));
            Assert.Contains("\"search\":\"zebra\"", requests[4]);
            Assert.Contains("\"search\":\"\"", requests[6]);
            Assert.True(new[] { "\"brand\":\"BR01\"", "\"lifestyle\":\"北欧原木\"", "\"category\":\"餐桌\"" }.All(requests[8].Contains));
            Assert.True(new[] { "\"module\":\"装饰物\"", "\"category\":\"吊灯\"", "\"lifestyle\":\"\"", "MagicBox" }.All(requests[9].Contains));
            // Thumbnails and logos come once from the server, then from the cache.
            Assert.Single(Regex.Matches(log, "GET .*filename/logo_BR01.png/").Cast<Match>());
            Assert.Single(Regex.Matches(log, "GET .*filename/pic_5bd7d55a8a580aba478b45c3.png/").Cast<Match>());

            // A function picked while the first page still loads lists that function alone, not the page asked for before.
            log = Run.Host(null, Run.Launch("edit"), Open.Take(3).Concat(new[] { "click BtnFunction", "click 餐桌", "wait 2", "tree ScrollRect_Product" }).ToArray());
            Assert.Equal(lists[3], Lists(log).Single());
            // The function overlay first opened on a wall picture's replace stays on ornaments: a lamp pick lists the brand's lamps.
            log = Run.Host(null, Run.Launch("edit"), "frames 300", "click button_CloseCanChangeView", "tap 540 1053", "click button_Replace", "wait 3",
                "click BtnFunction", "click 吊灯", "wait 2", "tree ScrollRect_Product");
            Assert.Equal(new[] { "北欧吊灯" }, Lists(log).Single());
        }

        [Fact]
        public void PicksGoOnTheFloorOnAWallOrHangingAndTheListSelectsEachCopy()
        {
            string log = Run.Host(null, Run.Launch("edit"), Open.Concat(new[] {
                "click 橡木餐桌", "frames 1", "tree", "wait 2", "tree MessageOnlyClose(Clone)", "tree Panel_Menu", "click MessageOnlyClose(Clone)/Button_Close", "click button_Cancel",
                "click button_Four_AddProduct", "click BtnFunction", "click Toggle_Ornaments", "click 挂画", "wait 1", "click 抽象装饰画", "wait 2", "click button_Cancel",
                "click button_Four_AddProduct", "click BtnFunction", "click 吊灯", "wait 1", "click 北欧吊灯", "wait 2", "click button_Cancel",
                "click showProductsList", "wait 1", "tree ProductListNew(Clone)",
                "click 橡木餐桌", "tree Tube001(Clone)", "click 橡木餐桌", "tree Tube001(Clone)", "click 布艺三人沙发", "tree Tube001(Clone)", "tree" }).ToArray());
            // The box first, where the camera's ray meets the floor, facing away from the camera; then the model in it.
            Assert.Matches(@"\n\d+ \(0, 0, 0\.56\)\n  Box \(0, 0\.375, 0\.56\) scale=\(1\.2, 0\.75, 0\.6\)\n[^ ]", log);
            Assert.Contains("MessageOnlyClose(Clone) (540, 960, 0)", log);
            // The first product's tip hides the menu until it closes.
            Assert.Contains("\nPanel_Menu (inactive)", log);
            string scene = log.Substring(log.LastIndexOf("\nManager_Elec"));
            Assert.Matches(@"\n\d+ \(0, 0, 0\.56\)\n  Box .* hidden\n  table\.obj \(0, 0, 0\.56\)", scene);
            Assert.Matches(@"\n\d+ \(0, 0\.83, 2\)\n  Box .* hidden\n  frame\.obj \(0, 0\.83, 2\)", scene);
            Assert.Matches(@"\n\d+ \(0, 0\.7, 0\.56\)\n  Box \(0, 0\.35, 0\.56\) .* hidden\n  lamp\.obj \(0, 0\.7, 0\.56\)", scene);
            Assert.DoesNotContain("MessageOnlyClose", scene);
            Assert.DoesNotContain("ProductPanel(Clone)", scene);

            // The list groups the room's products with their counts; a tap selects a copy, the next the other; a single one closes the list.
            Assert.Matches(@"ItemName .* text=""橡木餐桌""\n +ItemNum .* text=""x2""", log);
            Assert.Matches(@"ItemName .* text=""布艺三人沙发""\n +ItemNum .* text=""x1""", log);
            var selected = Regex.Matches(log, @"\nTube001\(Clone\) (\(.*?\))").Cast<Match>().Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "(-1.2, 0, -0.6)", "(0, 0, 0.56)", "(0, 0, 1.5)" }, selected.Take(3));
            Assert.DoesNotContain("ProductListNew", scene);
            Assert.DoesNotContain("Exception", log);

            // A table-top product (a vase in a new design) stands on the floor where the ray meets it, and nothing throws.
            log = Run.Host(null, Run.Launch("add"), Open.Concat(new[] { "click BtnFunction", "click Toggle_Ornaments", "click 摆件", "wait 1", "click 陶瓷花瓶", "wait 2", "tree" }).ToArray());
            Assert.Matches(@"^(?![\s\S]*Exception)[\s\S]*\n\d+ \(0, 0, 0\.56\)\n  Box .* hidden\n  vase\.obj \(0, 0, 0\.56\)", log);

            // Looking 45 degrees down, the view's centre meets no wall: a wall picture goes where the first ray above it meets the far wall,
            // and its model loads there.
            var steep = (Server.JObj)Server.Json.Clone(Host.Program.Backend.CameraSettings["5b4470e0ca982e087c8b4570"]);
            steep.Obj("camerset").Obj("camera_setting").Obj("1").Obj("rotation")["x"] = "45";
            Host.Program.Backend.CameraSettings["5b4470e0ca982e087c8b4590"] = steep;
            log = Run.Host(null, Run.Launch("add").Replace("5b4470e0ca982e087c8b4570", "5b4470e0ca982e087c8b4590"),
                Open.Concat(new[] { "click BtnFunction", "click Toggle_Ornaments", "click 挂画", "wait 1", "click 抽象装饰画", "wait 2", "tree" }).ToArray());
            Assert.Matches(@"^(?![\s\S]*Exception)[\s\S]*\n\d+ \(0, 0\.\d+, 2\)\n  Box .* hidden\n  frame\.obj \(0, 0\.\d+, 2\)", log);
        }
    }
}
