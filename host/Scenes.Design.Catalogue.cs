// The design scene's catalogue part (J5, J6): the catalogue panel's prefabs, the controller that places a picked product, the product list prefab.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Sets up the catalogue side of the design scene in a fixed order. It first builds the
        /// catalogue prefabs, then locks the two add-product buttons and creates the placement
        /// controller with its three layer masks and the LittleWindows panel. Only after all that
        /// does it build the product list prefab, so the early return further down skips nothing
        /// but the product list.
        /// </summary>
        static partial void DesignCatalogue(GameObject root)
        {
            // CataloguePrefabs carries its own child-count guard, so calling it on every scene
            // build adds its parts at most once.
            CataloguePrefabs();
            // The menu's add-product buttons wait for the catalogue's categories (InitScene turns them on).
            foreach (string add in new[] { "Panel_Menu/panal_FourButtons/button_Four_AddProduct", "Panel_Menu/panal_ThreeButtons/button_Three_AddProduct" })
                root.transform.Find(add).GetComponent<Button>().interactable = false;
            // The controller is a fresh object; its component is fetched from the returned
            // GameObject so the fields below can be set on it.
            var place = Obj("AllProductController", typeof(BELBENEXAllProductController)).GetComponent<BELBENEXAllProductController>();
            // GetMask turns a layer name into a one-bit mask; if Floor were layer 8, the mask
            // would be 1 << 8 = 256.
            place.layerMask_Ground = LayerMask.GetMask("Floor");
            place.layerMask_Wall = LayerMask.GetMask("Wall");
            place.layerMask_Ceiling = LayerMask.GetMask("Ceiling");
            // Transform.Find returns null for a missing path, so a scene without LittleWindows
            // fails here with a NullReferenceException.
            place.panel_LittleWindows = root.transform.Find("LittleWindows").gameObject;
            // The product list: a row a product (picture, name, count) from the template, the tip when the room is empty, close.
            var list = Resources.Load<GameObject>("Prefabs/ProductListNew").transform;
            // Changes go onto the loaded prefab asset itself, so once it has any child this
            // returns before any list part is added again.
            if (list.childCount > 0) return;
            // The path "." makes Part act on the prefab root, and Stretch then sizes the root to
            // fill its parent.
            Stretch(Part(list, ".", typeof(Image)));
            Hidden(Label(list, "Tip", "No products in the room yet"));
            Part(list, "closebutton", typeof(Image), typeof(Button));
            // The scroll view is 1080 by 1400, and its Content child grows downward as rows are
            // added.
            List(list, "ScrollRect", 1080, 1400);
            // Hidden returns the object it deactivates, so the row template can be hidden and
            // captured in one expression.
            var row = Hidden(Part(list, "ScrollRect/Content/producLtistItem", typeof(Image), typeof(Button), typeof(ProductListItem)));
            // Each row is 1000 wide and 160 high, which leaves a 40 px margin inside the 1080
            // view.
            row.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 160);
            Part(list, "ScrollRect/Content/producLtistItem/ItemPic", typeof(RawImage));
            // The name gets 600 of the row's 1000 px and the count 100 (line below); both texts
            // start empty and are filled per product.
            Label(list, "ScrollRect/Content/producLtistItem/ItemName", string.Empty, 600);
            Label(list, "ScrollRect/Content/producLtistItem/ItemNum", string.Empty, 100);
            Unwired(row.GetComponent<ProductListItem>(), "targets", "mroot");
            // ProductList is added last, after every part it sits over already exists.
            list.gameObject.AddComponent<ProductList>();
        }

        // A prefab's part at PATH (made on first lookup), a UI object with the given components; its fields are wired after the scene is built.
        static GameObject Part(Transform prefab, string path, params Type[] types)
        {
            // Paths containing "/" descend through the hierarchy. A path that is not found makes
            // Find return null, which throws on .gameObject.
            var go = path == "." ? prefab.gameObject : prefab.Find(path).gameObject;
            go.AddComponent<RectTransform>();
            // Components are added in the order given, so the list sets which scripts are added
            // after which on the same object.
            foreach (Type t in types) go.AddComponent(t);
            return go;
        }

        /// <summary>
        /// The text box is width by 60; the default width is 300, and callers pass 600 or 100 for
        /// wider or narrower labels.
        /// </summary>
        static GameObject Label(Transform prefab, string path, string text, float width = 300)
        {
            var go = Part(prefab, path, typeof(Text));
            go.GetComponent<Text>().text = text;
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 60);
            return go;
        }

        /// <summary>
        /// Deactivating keeps the object in the prefab, and Find can still reach it and its
        /// children afterwards.
        /// </summary>
        static GameObject Hidden(GameObject go) { go.SetActive(false); return go; }

        /// <summary>
        /// Anchors from 0 to 1 with a zero sizeDelta make the rect exactly as large as its parent,
        /// whatever that parent's size is.
        /// </summary>
        static void Stretch(GameObject go)
        {
            var rt = go.GetComponent<RectTransform>();
            rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one; rt.sizeDelta = Vector2.zero;
        }

        // A vertical list: a scroll view of the given size whose content (top-anchored) grows with its items.
        static GameObject List(Transform prefab, string path, float w, float h)
        {
            // The view keeps the fixed size passed in, for example 1080 by 1400, and scrolls
            // whatever Content is taller than that.
            var view = Part(prefab, path, typeof(Image), typeof(ScrollRect));
            view.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
            var content = Part(prefab, path + "/Content", typeof(VerticalLayoutGroup), typeof(ContentImmediate));
            var rt = content.GetComponent<RectTransform>();
            // Anchors (0,1) to (1,1) tie the content's width to the view and pin it to the top.
            // The top pivot makes the height grow downward from zero.
            rt.anchorMin = new Vector2(0, 1); rt.anchorMax = Vector2.one; rt.pivot = new Vector2(0.5f, 1); rt.sizeDelta = Vector2.zero;
            // ContentSizeFitter is not among the types added here, so Content must already have
            // one when this runs; otherwise GetComponent returns null and this line throws. With a
            // preferred-size fit, three 160-high rows give a content height of 480 plus any
            // spacing and padding.
            content.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            // Without this link the ScrollRect would have nothing to drag.
            view.GetComponent<ScrollRect>().content = rt;
            return view;
        }

        // A selectable entry of a group (function, brand, lifestyle): its icon and its name label.
        static GameObject Entry(Transform prefab, string path, Type script)
        {
            // The group's own script, for example FuntctionItem, BrandItem or LiefStyleItem, sits
            // next to the Image and Button on the entry root.
            var go = Part(prefab, path, typeof(Image), typeof(Button), script);
            // The icon child is always limage and the name child is always lname, so every group's
            // entries share one layout.
            Part(prefab, path + "/limage", typeof(Image));
            Label(prefab, path + "/lname", string.Empty);
            return go;
        }

        // The catalogue's prefabs (the design and the AR scene open the panel): the panel, its product tile, the function,
        // brand/lifestyle and search overlays. Made once; Resources keeps them.
        static void CataloguePrefabs()
        {
            var panel = Resources.Load<GameObject>("Prefabs/ProductPanel/ProductPanel").transform;
            // This guard covers all five prefabs built below. The tile and the overlay prefabs
            // have no checks of their own and rely on it.
            if (panel.childCount > 0) return;
            Stretch(Part(panel, ".", typeof(Image)));
            Part(panel, "LoadPanel", typeof(Image));
            Label(panel, "EmptyObject", "No matching products");
            Hidden(Label(panel, "NoMoreObject", "No more products"));
            var list = List(panel, "ScrollRect_Product", 1080, 1400);
            list.AddComponent<MScrollView>().limit = 1000;
            Part(panel, "Btn_Productlibrary", typeof(Image), typeof(MToggle));
            // Each of these five tabs gets the same Image and Button pair.
            foreach (string tab in new[] { "Btn_Customized", "Btn_Collection", "Btn_UseHistory", "Button_Search", "Button_Close" })
                Part(panel, tab, typeof(Image), typeof(Button));
            Hidden(Part(panel, "toTop", typeof(Image), typeof(Button)));
            // The function button is a text label that the next line makes clickable.
            var function = Label(panel, "BtnFunction", string.Empty);
            function.AddComponent<Button>();
            // With no types passed in, the overlay holder gets only a RectTransform. It is then
            // stretched to fill the panel and starts hidden.
            var overlays = Part(panel, "PrefabController");
            Stretch(overlays);
            overlays.SetActive(false);
            // The bar under the tabs (brand, lifestyle, search term) and the short one that replaces the function button once the list is scrolled.
            var bar = Part(panel, "FilteritemsTwo", typeof(HorizontalLayoutGroup), typeof(Filteritems)).GetComponent<Filteritems>();
            // BtnBrandAll and BtnSearch already get a Button from Part, so the loop further down
            // adds Buttons only to the other five text labels.
            bar.BtnBrandAll = Part(panel, "FilteritemsTwo/BtnBrandAll", typeof(Image), typeof(Button));
            Label(panel, "FilteritemsTwo/BtnBrandAll/Text", string.Empty);
            bar.BtnBrand = Label(panel, "FilteritemsTwo/BtnBrand", string.Empty);
            bar.BtnlifeStyle = Label(panel, "FilteritemsTwo/BtnlifeStyle", string.Empty);
            bar.BtnSearch = Part(panel, "FilteritemsTwo/BtnSearch", typeof(Image), typeof(Button), typeof(ContentSizeFitter));
            Label(panel, "FilteritemsTwo/BtnSearch/Text", string.Empty);
            Unwired(bar, "BtnFunction");
            // The short bar starts hidden, and it is the bar the ProductPanel receives as
            // Filteritems.
            var small = Hidden(Part(panel, "Filteritems", typeof(HorizontalLayoutGroup), typeof(Filteritems))).GetComponent<Filteritems>();
            small.BtnFunction = Label(panel, "Filteritems/BtnFunction", string.Empty);
            small.BtnBrand = Label(panel, "Filteritems/BtnBrand", string.Empty);
            small.BtnlifeStyle = Label(panel, "Filteritems/BtnlifeStyle", string.Empty);
            Unwired(small, "BtnSearch", "BtnBrandAll");
            // This adds a Button to each of these five labels exactly once; none of them got one
            // from Label.
            foreach (var b in new[] { bar.BtnBrand, bar.BtnlifeStyle, small.BtnFunction, small.BtnBrand, small.BtnlifeStyle }) b.AddComponent<Button>();
            var p = panel.gameObject.AddComponent<ProductPanel>();
            p.BtnFunction = function;
            p.Filteritems = small;
            // The panel script receives the function button and both bars, which gives it access
            // to all seven filter buttons.
            p.FilteritemsTwo = bar;

            // A product tile: picture, name, brand logo, the "customisable" and "not for sale" marks, the AR download tip.
            var item = Resources.Load<GameObject>("Prefabs/ProductPanel/ProductItem").transform;
            // The tile root is 1000 by 300, and its own Button is the one given to ProductItem
            // further down.
            Part(item, ".", typeof(Image), typeof(Button)).GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 300);
            Part(item, "image", typeof(RawImage));
            Part(item, "zhanwei", typeof(Image));
            Label(item, "tname", string.Empty, 600);
            Part(item, "logo", typeof(RawImage)).GetComponent<RectTransform>().sizeDelta = new Vector2(80, 40);
            Hidden(Label(item, "Custom", "Customisable"));
            Hidden(Label(item, "feiMaiPin", "Not for sale"));
            Part(item, "DownTip/TipImage", typeof(Image));
            // TipImage is built before its parent is hidden; Find still reaches children under an
            // inactive object.
            Hidden(Part(item, "DownTip", typeof(DownLoadTip)));
            Hidden(Part(item, "Button_AR", typeof(Image), typeof(Button)));
            // The button is taken from the tile root itself, not from a child.
            item.gameObject.AddComponent<ProductItem>().button = item.GetComponent<Button>();

            // Function overlay: the furniture and ornaments tabs, each showing its own list of function groups.
            var select = Resources.Load<GameObject>("Prefabs/ProductPanel/Panel_SelectFunction").transform;
            Stretch(Part(select, ".", typeof(Image)));
            var functions = select.gameObject.AddComponent<PanelSelectFunction>();
            functions.BtnFunction = Label(select, "BtnFunction", string.Empty);
            foreach (string name in new[] { "Button_Search", "Button_Close", "Button_Close_1" }) Part(select, name, typeof(Image), typeof(Button));
            // Both modules get the same structure, and the reflection below relies on each module
            // name matching a field suffix.
            foreach (string module in new[] { "Furniture", "Ornaments" })
            {
                var child = Part(select, module, typeof(PanelSelectFunctionChild)).GetComponent<PanelSelectFunctionChild>();
                Entry(select, module + "/btn_all", typeof(FuntctionItem));
                child.MScrollView = List(select, module + "/MScrollView", 1080, 1400).AddComponent<MScrollView>();
                string group = module + "/MScrollView/Content/FunctionGroup";
                // The chained assignment stores the hidden FunctionGroup template in the child and
                // keeps it as fg for the lines that follow.
                var fg = child.FunctionGroup = Hidden(Part(select, group, typeof(FunctionGroup))).GetComponent<FunctionGroup>();
                fg.tip = Label(select, group + "/Tip", string.Empty).GetComponent<Text>();
                fg.gridLayoutGroup = Part(select, group + "/Grid", typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
                // Three columns of 300 by 100 cells make each grid row 900 wide before any
                // spacing.
                fg.gridLayoutGroup.constraintCount = 3;
                fg.gridLayoutGroup.cellSize = new Vector2(300, 100);
                fg.UIFuntctionItem = Entry(select, group + "/Grid/FuntctionItem", typeof(FuntctionItem)).GetComponent<FuntctionItem>();
                fg.line = Part(select, group + "/Line", typeof(Image));
                var tab = Part(select, "Toggle_" + module, typeof(Image), typeof(MToggle)).GetComponent<MToggle>();
                Label(select, "Toggle_" + module + "/Text", module);
                // With MustChooseOne, one of the two module tabs stays chosen, and choosing a tab
                // shows only its own module child.
                tab.mToggleType = MToggle.MToggleType.MustChooseOne;
                tab.selectObject = new[] { child.gameObject };
                // One empty array is shared by dSelectObject and disableObject.
                tab.dSelectObject = tab.disableObject = new GameObject[0];
                // GetField without binding flags finds only public fields, here Toggle_Furniture
                // and Toggle_Ornaments. A missing field returns null and SetValue then throws.
                typeof(PanelSelectFunction).GetField("Toggle_" + module).SetValue(functions, tab);
                typeof(PanelSelectFunction).GetField("panelSelectFunctionChild_" + module).SetValue(functions, child);
            }

            // Brand and lifestyle overlay: the brands (the first entry is "all brands"), then the chosen brand's lifestyles,
            // single ones in a row after "all" and grouped ones each with its own entries.
            var brands = Resources.Load<GameObject>("Prefabs/ProductPanel/Panel_Brand_LiefStyle").transform;
            Stretch(Part(brands, ".", typeof(Image)));
            Label(brands, "brand", string.Empty);
            Label(brands, "lifeStyle", string.Empty);
            Part(brands, "BtnClose", typeof(Image), typeof(Button));
            List(brands, "ScrollRect", 1080, 1600);
            var brandGroup = Part(brands, "ScrollRect/Content/brandItemGroup", typeof(BrandItemGroup)).GetComponent<BrandItemGroup>();
            // A height of 0 leaves the grid's layout to decide the group's height.
            brandGroup.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 0);
            brandGroup.gridLayoutGroup = Part(brands, "ScrollRect/Content/brandItemGroup/Grid", typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
            // Brand entries are laid out four to a row.
            brandGroup.gridLayoutGroup.constraintCount = 4;
            brandGroup.UIBrandItem = Entry(brands, "ScrollRect/Content/brandItemGroup/Grid/BrandItem", typeof(BrandItem)).GetComponent<BrandItem>();
            brandGroup.line = Part(brands, "ScrollRect/Content/brandItemGroup/Line", typeof(Image));
            string styles = "ScrollRect/Content/liefStyleItemPanel";
            var stylePanel = Part(brands, styles, typeof(LiefStyleItemPanel)).GetComponent<LiefStyleItemPanel>();
            stylePanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 0);
            // The row has only a RectTransform, sized 1000 by 160, which is the same size as a
            // product list row.
            Part(brands, styles + "/Row").GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 160);
            // The all-lifestyles button is the Button on a LiefStyleItem entry, not a separate
            // object.
            stylePanel.AllButton = Entry(brands, styles + "/Row/AllButton", typeof(LiefStyleItem)).GetComponent<Button>();
            stylePanel.gridLayoutGroup = Part(brands, styles + "/Groups", typeof(MSGrid)).GetComponent<MSGrid>();
            // The group template is hidden, and its tip, grid and item are wired onto it below.
            stylePanel.LiefStyleItemGroup = Hidden(Part(brands, styles + "/Groups/LiefStyleItemGroup", typeof(LiefStyleItemGroup))).GetComponent<LiefStyleItemGroup>();
            stylePanel.LiefStyleItemGroup.tip = Label(brands, styles + "/Groups/LiefStyleItemGroup/tip", string.Empty).GetComponent<Text>();
            stylePanel.LiefStyleItemGroup.gridLayoutGroup = Part(brands, styles + "/Groups/LiefStyleItemGroup/Grid", typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
            // Lifestyle entries are laid out three to a row.
            stylePanel.LiefStyleItemGroup.gridLayoutGroup.constraintCount = 3;
            stylePanel.LiefStyleItemGroup.LiefStyleItem = Entry(brands, styles + "/Groups/LiefStyleItemGroup/Grid/LiefStyleItem", typeof(LiefStyleItem)).GetComponent<LiefStyleItem>();
            brands.gameObject.AddComponent<PanelBrandLiefStyle>();

            // Search overlay: the field, cancel, and the remembered terms as buttons in a wrapping grid (newest first) after their hidden template.
            var search = Resources.Load<GameObject>("Prefabs/ProductPanel/Panel_Sreach").transform;
            Stretch(Part(search, ".", typeof(Image)));
            var input = Part(search, "InputField_Search", typeof(Image), typeof(SubmitInputField)).GetComponent<SubmitInputField>();
            Part(search, "Button_Cancle", typeof(Image), typeof(Button));
            var tips = Part(search, "Grid_Tips", typeof(MSGrid)).GetComponent<MSGrid>();
            tips.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 0);
            // Tips are 20 px apart in both directions inside the 1000-wide grid.
            tips.spacingx = tips.spacingy = 20;
            Hidden(Part(search, "Grid_Tips/Button_Tip", typeof(Image), typeof(Button), typeof(RoundRect), typeof(HorizontalLayoutGroup), typeof(ContentImmediate)));
            // The label's width follows its text, so a longer search term gives a wider label.
            Label(search, "Grid_Tips/Button_Tip/Text", string.Empty).AddComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            // Button_Tip gets no ContentSizeFitter in the Part call above, so one must already be
            // on it. Fitting horizontally lets the button's width follow its label plus the
            // layout's padding.
            search.Find("Grid_Tips/Button_Tip").GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            var s = search.gameObject.AddComponent<PanelSerach>();
            s.inputfile = input;
            // The search script receives the input field and the tip grid as fields; it does not
            // look them up by path.
            s.msGrid = tips;
        }
    }
}
