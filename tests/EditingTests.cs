using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Editing placed products (J7-J10) in the design scene: host/launch/edit.json (sofa, table, wall picture, lamp; camera 1
    // sees the sofa at 540,882, the picture at 540,1053, the table at 150,790) and clone.json (table 540,772, curtain 344,1160,
    // vase 840,696 beside the table; the picture's 4 x 3 m room).
    public class EditingTests
    {
        static string Open(string launch, params string[] commands)
        {
            // The edit design's two cameras first show a notice about changing the view, which is closed.
            return Run.Host(null, Run.Launch(launch), new[] { "frames 300", launch == "edit" ? "click button_CloseCanChangeView" : "frames 1" }.Concat(commands).ToArray());
        }

        // The products' mesh lines of the last tree (pose, scale, colour), without textures and bounds.
        static string Products(string log)
        {
            string last = log.Substring(log.LastIndexOf("Manager_Elec (0, 0, 0)"));
            return string.Join("\n", Regex.Matches(last, @"\n      (\S+ \([^\n]*?) mesh=\d+[^\n]*?( color=\([^)]*\))?\n").Cast<Match>().Select(m => m.Groups[1].Value + m.Groups[2].Value).OrderBy(s => s));
        }

        static Transform Selected { get { return ProductsController.Instance.CurrentProduct; } }
        static bool Lit(Transform t) { return t.GetComponent<HighlightableObject>().constantly; }

        [Fact]
        public void TapSelectsAndLightsAProductDragsTurnsAndRaisesItAndATapOnEmptySpaceCancels()
        {
            Open("edit", "tap 540 882");
            Transform sofa = Selected;
            Assert.True(Lit(sofa));
            Assert.Contains("      sofa (0.6, 0, 1.5) mesh=", Run.More("swipe 540 882 740 882", "tree"));
            Assert.Contains("      sofa (0.6, 0, 1.525) mesh=", Run.More("swipe 540 882 540 1082", "tree"));
            Assert.Contains("      sofa (0.6, 0, 1.525) rot=(0, 310, 0) mesh=", Run.More("swipe 626 727 726 727", "tree"));
            Assert.Contains("      sofa (0.6, 0, 1.525) rot=(0, 265, 0) mesh=", Run.More("twist 540 300 45", "tree"));
            Assert.Contains("      sofa (0.6, 0.08, 1.525) rot=(0, 265, 0) mesh=", Run.More("swipe 540 300 540 400 2", "tree"));
            string log = Run.More("drag Slider_HighController(Clone)/Slider 0 30", "tree");
            Assert.Contains("      sofa (0.6, 0.8, 1.525) rot=(0, 265, 0) mesh=", log);
            Assert.Contains("Slider (540, 960, 0) slider=80\n        Text_value (540, 960, 0) text=\"80\"", log);
            Assert.Contains("XuXian(Clone) (0.6, 0.01, 1.525)\n  neiquan", log);

            // The wall picture moves on its wall and stops below the ceiling; a tap on the floor cancels.
            Run.More("tap 540 1053");
            Assert.True(Lit(Selected) && !Lit(sofa));
            Assert.Contains("      frame (0.6, 1.8, 2) mesh=", Run.More("swipe 540 1053 740 1153", "tree"));
            Assert.Contains("      frame (0.6, 2.363, 2) mesh=", Run.More("swipe 540 1053 540 1553", "tree"));
            Run.More("tap 900 700");
            Assert.Null(Selected);
            Assert.DoesNotContain(ProductsController.Instance.products, p => Lit(p));

            // A vase from the catalogue (replacing the design's own) set on the table stands at the table's height.
            log = Open("clone", "click button_Three_AddProduct", "wait 3", "click ProductPanel(Clone)/Button_Close", "wait 1", "tap 840 696",
                "click button_Replace", "wait 3", "click ProductItem", "wait 3", "click MessageOnlyClose(Clone)/Button_Close", "wait 1", "swipe 840 800 690 800", "wait 1", "tree");
            Assert.Contains("      vase (0.55, 0.75, 0) mesh=", log);
            Assert.Contains("slider=75", log);

            // The catalogue that replace opens, closed without a pick, leaves the sofa selected, and a drag moves it as before.
            Open("edit", "tap 540 882", "click button_Replace", "wait 3", "click ProductPanel(Clone)/Button_Close", "wait 1");
            Assert.Contains("      sofa (0.6, 0, 1.5) mesh=", Run.More("swipe 540 882 740 882", "tree"));
        }

        [Fact]
        public void TheProductMenuShowsTheDetailPageRelatedGoodsAndReplacesCopiesDeletesCancelsAndOpensTheCustomPage()
        {
            Assert.Equal(2, Regex.Matches(Open("edit", "tap 540 882", "click button_Copy", "tree"), "\n      sofa \\(0, 0, 1.5\\) mesh=").Count);
            Assert.Single(Regex.Matches(Run.More("click button_Delete", "tree"), "\n      sofa \\(0, 0, 1.5\\) mesh=").Cast<Match>());
            // Replace lists the table's own category and brand; the pick stands where the old table stood.
            Transform table = ProductsController.Instance.products.Single(p => p.GetChild(1).name == "table.obj");
            string log = Run.More("tap 150 790", "click button_Replace", "wait 3", "click ProductItem", "wait 3", "tree");
            Assert.Contains("\"category\":\"餐桌\",\"brand\":\"BR01\"", log);
            Assert.False(table.gameObject.activeSelf);
            Assert.Contains("      table (-1.2, 0, -0.6) rot=(0, 270, 0) mesh=", log);

            log = Run.More("tap 540 882", "click button_Introduction", "wait 2", "tree panal_ProductIntroduce", "tree Center");
            Assert.Contains("Text_name (540, 960, 0) text=\"布艺三人沙发\"\n      Text_num (540, 960, 0) text=\"Product code：HK478B45C4\"\n      Text_price (540, 960, 0) text=\"Price：¥4599\"\n      Text_size (540, 960, 0) text=\"Size：2000*850*800\"", log);
            Assert.Contains("Image_product (540, 960, 0) image=\"/page/lemon/NEWreadFile/read/blockid/2/filename/pic_5bd7d55a8a580aba478b45c4.png", log);
            Assert.Equal(new[] { "皮质双人沙发", "北欧单人沙发", "新中式转角沙发" }, Regex.Matches(log, "tname .* text=\"(.*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
            log = Run.More("click ButtoReplace", "wait 2", "tree Center");
            Assert.Equal(new[] { "橡木茶几", "大理石茶几" }, Regex.Matches(log, "tname .* text=\"(.*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
            // Closing the page selects the sofa again; a pick from the strip (the design's normal tiles, not the AR ones) adds that product half a metre from it.
            Run.More("click RelatedGoods(Clone)/Button_Close");
            Assert.Equal("sofa.obj", Selected.GetChild(1).name);
            Assert.Contains("      sofa (0.29, 0, 1.907) mesh=", Run.More("click button_Introduction", "wait 2", "click Item_Normal(Clone)", "wait 3", "tree"));
            Assert.Contains("panal_ProductIntroduce (inactive)", Run.More("tap 540 882", "click button_Cancel", "tree panal_ProductIntroduce"));
            Assert.Null(Selected);

            // The first replace, before the catalogue was ever opened, lists the wall picture's own module and category.
            log = Open("edit", "tap 540 1053", "click button_Replace", "wait 3", "tree ScrollRect_Product");
            Assert.Matches(@"""module"":""装饰物"",.*""category"":""挂画""[\s\S]*tname .* text=""抽象装饰画""", log);

            // Custom-made is offered for an spu product (the clone design's table): its page opens in the web view.
            log = Open("clone", "tap 540 772", "click button_CustomMade", "wait 1");
            Assert.Contains("UniWebView: page started http://www.baidu.com", log);
            Assert.Equal("http://www.baidu.com", UnityEngine.Object.FindObjectOfType<UniWebView>().Url);
        }

        [Fact]
        public void ThePropertyPanelSizesUniformlyOrPerAxisSetsBrightnessAndResets()
        {
            string log = Open("edit", "tap 540 882", "click button_Recommend", "wait 1", "tree PropertyController(Clone)");
            Assert.DoesNotContain("Panel_Toggle", log);
            Assert.Contains("Slider_Scale (540, 960, 0) slider=100", log);
            Assert.Contains("Slider_Brightness (540, 960, 0) slider=29", log);
            Assert.Contains("      sofa (0, 0, 1.5) scale=(1.2, 1.2, 1.2) mesh=", Run.More("drag Handle_Scale 20 0", "tree"));
            Assert.Contains("color=(1.69, 1.69, 1.69)", Run.More("drag Handle_Brightness 30 0", "tree"));
            log = Run.More("click Button_Scale", "click Button_Brightness", "tree");
            Assert.Contains("      sofa (0, 0, 1.5) mesh=96 bounds=(-1, 0, -0.425)..(1, 0.8, 0.425) texture=\"/page/lemon/NEWreadFile/read/blockid/2/filename/tex_fabric.png/size/158\" color=(1.02, 1.02, 1.02)", log);
            // Undo and redo of the brightness reset: back to the default 29.
            Assert.Matches(@"\n      sofa \(0, 0, 1\.5\) mesh=96 .* color=\(1\.02, 1\.02, 1\.02\)", Run.More("click revocationButton", "click recoverButton", "tree"));
            Assert.Contains("Panel_ProductsController", Run.More("click Panel_BackgroundClick(Clone)", "tree UIRoot"));

            // A curtain can be sized per axis: length, width and height apart.
            log = Open("clone", "tap 344 1160", "click button_Recommend", "wait 1", "toggle ScaleToggle on", "drag Handle_Length 20 0", "drag Handle_Width -10 0",
                "drag Handle_Heigth 30 0", "tree", "tree PropertyController(Clone)");
            Assert.Contains("      curtain (-1, 1.3, 1.5) scale=(1.2, 1.3, 0.9) mesh=", log);
            Assert.DoesNotContain("Panel_Scale", log);
            Assert.Contains("      curtain (-1, 1.3, 1.5) scale=(1, 1.3, 0.9) mesh=", Run.More("click Button_Length", "tree"));
        }

        [Fact]
        public void EveryEditIsUndoneThenRedoneExactly()
        {
            // The copy's undo clears the selection, so the size and height before it are undone on the product they were made on.
            string[] steps = { "tap 540 882", "swipe 540 882 740 882", "twist 540 300 45", "drag Slider_HighController(Clone)/Slider 0 30",
                "click button_Recommend|drag Handle_Scale 20 0|click Panel_BackgroundClick(Clone)", "click button_Copy",
                "click button_Recommend|drag Handle_Brightness 30 0|click Panel_BackgroundClick(Clone)", "click button_Cancel", "tap 620 980", "click button_Delete" };
            var states = new[] { Products(Open("edit", "tree")) }.ToList();
            Assert.Equal(states[0], Products(Run.More("click revocationButton", "click recoverButton", "tree")));
            foreach (string step in steps) states.Add(Products(Run.More(step.Split('|').Concat(new[] { "tree" }).ToArray())));
            Assert.Contains("sofa (0.6, 0.8, 1.5) rot=(0, 315, 0) scale=(1.2, 1.2, 1.2) color=(1.69, 1.69, 1.69)", states[7]);
            Assert.Equal(steps.Length, RevocationCantroller.Instance.revocationBehaviours.Count);
            for (int i = steps.Length; i > 0; i--) Assert.Equal(states[i - 1], Products(Run.More("click revocationButton", "tree")));
            for (int i = 1; i <= steps.Length; i++) Assert.Equal(states[i], Products(Run.More("click recoverButton", "tree")));
        }

        [Fact]
        public void WallSnappingStopsAtTheWallSlidesAlongItAndLetsGo()
        {
            Open("edit", "tap 540 882");
            Assert.Contains("      sofa (0, 0, 1.525) mesh=", Run.More("swipe 540 882 540 1082", "tree"));
            Assert.Contains("      sofa (0.9, 0, 1.525) mesh=", Run.More("swipe 540 882 840 882", "tree"));
            Assert.Contains("      sofa (1.463, 0, 1.525) mesh=", Run.More("swipe 540 882 840 882", "swipe 540 882 840 882", "tree"));
            Assert.Contains("      sofa (0.563, 0, 1.225) mesh=", Run.More("swipe 840 882 540 782", "tree"));
        }

        [Fact]
        public void TapsOnOverlappingProductsCycleThroughThem()
        {
            Open("edit", "tap 540 882", "click button_Copy");
            Transform copy = Selected, sofa = ProductsController.Instance.products.First(p => p != copy && p.position == copy.position);
            Run.More("tap 540 882");
            Assert.Same(sofa, Selected);
            Run.More("tap 540 882");
            Assert.Same(copy, Selected);
            Run.More("tap 540 882");
            Assert.Same(sofa, Selected);
        }

        [Fact]
        public void UndoOfAClearAllBringsEveryProductBackAndUndoOfACreateTakesTheNewOneAway()
        {
            Open("edit", "click button_Four_AddProduct", "wait 3", "click ProductItem", "wait 3", "click MessageOnlyClose(Clone)/Button_Close", "click button_Cancel",
                "click button_Four_EmptyEvery", "click button_Sure");
            Assert.Empty(ProductsController.Instance.products);
            Run.More("click revocationButton");
            Assert.Equal(5, ProductsController.Instance.products.Count(p => p.gameObject.activeSelf));
            Run.More("click revocationButton", "click revocationButton");
            Assert.Equal(4, ProductsController.Instance.products.Count(p => p.gameObject.activeSelf));
            Run.More("click recoverButton", "click recoverButton", "click recoverButton");
            Assert.Empty(ProductsController.Instance.products);
        }
    }
}
