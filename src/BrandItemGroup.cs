/*
 * Builds the brand filter grid. The template button becomes the all-brands entry, and one clone is
 * made for each sorted brand. While enabled, the group listens to OnBrandChange and re-marks every
 * button, so only the chosen brand shows as selected, or the template when the id is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BrandItemGroup : BaseScroolViewItem {

    public GridLayoutGroup gridLayoutGroup;

    public BrandItem UIBrandItem;

    public List<BrandItem> BrandItems = new List<BrandItem>();

    List<brand> g_brands;

    public GameObject line;



    private void Start()
    {
    }


    private void OnEnable()
    {
        // Subscribing only while enabled, paired with the removal in OnDisable, keeps a hidden
        // group from reacting to brand changes.
        ProductCategoryManager.Instance.OnBrandChange += OnBrandChange;
    }

    private void OnDisable()
    {
        ProductCategoryManager.Instance.OnBrandChange -= OnBrandChange;
    }

    private void OnBrandChange(string brand)
    {
        UIBrandItem.SetStatus(brand == string.Empty);
        foreach (BrandItem item in BrandItems)
        {
            item.SetStatus(item.g_brand.brand_id == brand);
        }
    }

    public BrandItemGroup Init(string type, ref bool containSelectedItem) {

        List<brand> brands = ProductCategoryManager.Instance.GetSortBrands();
        g_brands = brands;
        brand allbrand = new brand();
        allbrand.Init(string.Empty);
        UIBrandItem.Init(allbrand);

        foreach (var brand in brands) {
            // Each clone is copied from the already initialised template, then re-initialised with
            // its own brand; SetParent with false keeps the grid's local layout.
            GameObject item = Instantiate(UIBrandItem).GetComponent<BrandItem>().gameObject;
            item.transform.SetParent(UIBrandItem.transform.parent, false);
            item.SetActive(true);
            bool cselect = item.GetComponent<BrandItem>().Init(brand);
            // This is only ever set to true, so the caller's starting value stands when no brand
            // matches.
            if(cselect)
                containSelectedItem = true;
            BrandItems.Add(item.GetComponent<BrandItem>());
        }
        InitHight();
        return this;
    }

    public override void InitHight() {
        // One cell holds the template, so rows = brands / columns + 1. For example, 7 brands in 3
        // columns give 3 rows, and with a cell height of 60 and spacing of 10, height = 200 + 180
        // + 20 + 45 = 445.
        int lowNum = g_brands.Count / gridLayoutGroup.constraintCount + 1;

        height = 200 + lowNum * gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y*(lowNum-1) +45;
    }

}
