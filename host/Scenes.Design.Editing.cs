// Scene 2 "Design", editing placed products (J7-J10): tap-to-cancel, the detail page, and the prefabs of the rotate gizmo,
// height slider, property panel and related goods strip.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void DesignEditing(GameObject root)
        {
            var products = Object.FindObjectOfType<ProductsController>();
            products.jiaohuLayer = 1 << ARHandleLayer;
            // A tap on empty space cancels the selection (ClickToCancel on the event system, with the button that shows the hidden
            // menu again), and so does a press on the view that meets no product.
            var cancel = Object.FindObjectOfType<EventSystem>().gameObject.AddComponent<ClickToCancel>();
            cancel.objectLayer = products.objectLayer;
            cancel.panal_menu = products.panel_Menu;
            cancel.showbuttons = Child(root, "Button_Showbuttons", typeof(Image), typeof(Button)).GetComponent<Button>();
            cancel.showbuttons.gameObject.SetActive(false);
            root.transform.Find("Panel_Render/RawImage_Render").gameObject.AddComponent<CancelCurrentProduct>().objectLayer = products.objectLayer;
            // The detail page: a backdrop (child 0) and the page (child 1): picture with its spu mark, drag handle, logos, texts.
            var intro = products.panal_ProductIntroduce;
            Child(intro, "Image_Mask", typeof(Image));
            var page = Child(intro, "Panel_Introduce", typeof(Image));
            Child(Child(page, "Image_product", typeof(Image)), "Image_spu", typeof(Image));
            Unwired(Child(page, "Image_Drag", typeof(Image), typeof(IntroduceScroll)).GetComponent<IntroduceScroll>(), "followtrans");
            var logos = Child(page, "Panel_Brand");
            Child(logos, "Image_logo", typeof(Image));
            Child(logos, "Image_feimaipin", typeof(Image));
            var info = Child(page, "Panel_Info");
            foreach (string name in new[] { "Text_name", "Text_num", "Text_price", "Text_size", "Text_howlong" }) Child(info, name, typeof(Text));
            Child(info, "Panel", typeof(Image));
            EditingPrefabs();
        }

        static void EditingPrefabs()
        {
            // The rotate gizmo sits on the handle layer (as in the AR scene), which product picking leaves out; its handle is
            // the arrow on the ring's near side (the gizmo faces the camera), its target set at run time.
            var rot = Resources.Load<RotController>("Prefabs/Tube001");
            rot.gameObject.layer = ARHandleLayer;
            rot.layer = 1 << ARHandleLayer;
            var high = Resources.Load<HighControllerSlider>("Prefabs/Slider_HighController");
            if (high.GetComponentInChildren<HighSliderPointDownUp>(true) != null) return;
            Object.DestroyImmediate(rot.target.gameObject);
            rot.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0.5f);
            rot.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0, 0.15f);
            // The height slider: Slider (vertical, 1 px a centimetre; its press handler first, so it reads the height before the
            // press moves it) with the value text and arrows.
            high.gameObject.AddComponent<RectTransform>();
            Object.DestroyImmediate(high.slider.gameObject);
            var s = (RectTransform)Part(high.gameObject, "Slider", typeof(HighSliderPointDownUp), typeof(Slider)).transform;
            s.sizeDelta = new Vector2(40, 100);
            s.GetComponent<HighSliderPointDownUp>().highControllerSlider = high;
            high.slider = s.GetComponent<Slider>();
            high.slider.direction = Slider.Direction.BottomToTop;
            high.text_high.name = "Text_value";
            foreach (Transform t in new[] { high.text_high.transform, high.Image_Up, high.Image_Down }) t.SetParent(s, false);
            high.Image_Up.gameObject.SetActive(false);
            high.Image_Down.gameObject.SetActive(false);

            // The property panel: child 1 holds the toggle and the rows, each a slider (1 px a step, its handle reports the
            // drag) and a reset button; sizes 50-150 %, brightness 0-100.
            var property = Resources.Load<PropertyController>("Prefabs/PropertyController");
            Part(property.gameObject, "Text_Title", typeof(Text)).transform.SetSiblingIndex(0);
            var rows = Part(property.gameObject, "Panel_Properties").transform;
            rows.SetSiblingIndex(1);
            property.Panel_Toggle.transform.SetParent(rows, false);
            property.ScaleToggle.transform.SetParent(property.Panel_Toggle.transform, false);
            property.ToggleImage.name = "Image_Icon";
            property.ToggleText.name = "Text";
            property.ToggleImage.transform.SetParent(property.ScaleToggle.transform, false);
            property.ToggleText.transform.SetParent(property.ScaleToggle.transform, false);
            foreach (string row in new[] { "Scale", "Length", "Width", "Heigth", "Brightness" })
            {
                Transform panel = property.transform.Find("Panel_" + row);
                var sl = property.transform.Find("Slider_" + row).GetComponent<Slider>();
                var slider = (RectTransform)sl.gameObject.AddComponent<RectTransform>();
                panel.SetParent(rows, false);
                slider.SetParent(panel, false);
                slider.sizeDelta = new Vector2(100, 30);
                property.transform.Find("Button_" + row).SetParent(panel, false);
                sl.wholeNumbers = true;
                sl.minValue = row == "Brightness" ? 0 : 50;
                sl.maxValue = sl.minValue + 100;
                Part(sl.gameObject, "Handle Slide Area/Handle_" + row, typeof(Image), typeof(SliderChangedBase)).GetComponent<SliderChangedBase>().slider = sl;
            }

            // The related goods strip: its item templates and notices start hidden; a close button ends the detail page.
            var goods = Resources.Load<RelatedGoods>("Prefabs/RelatedGoods");
            goods.gameObject.AddComponent<RectTransform>();
            foreach (GameObject g in new[] { goods.Item_Normal, goods.Item_AR, goods.Loading, goods.Empty }) g.SetActive(false);
            foreach (GameObject g in new[] { goods.Item_Normal, goods.Item_AR }) g.GetComponent<ProductItem>();
            Part(goods.gameObject, "Button_Close", typeof(Image), typeof(DesdroyProductList));
        }

        // Prefab content, made as the placeholder rules make it (not a scene object), with the given scripts.
        static GameObject Part(GameObject prefab, string path, params System.Type[] scripts)
        {
            var go = prefab.transform.Find(path).gameObject;
            foreach (System.Type t in scripts) go.AddComponent(t);
            return go;
        }
    }
}
