/*
 * A selectable brand button: Init labels it with the brand name and marks it selected when its
 * brand_id equals the manager's current Brand, and a click reports the choice through the
 * manager's OnBrandChange event.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrandItem : ProductBaseButton {

    public brand g_brand;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public bool Init(brand _brand) {

        lname = transform.Find("lname").GetComponent<Text>();
        g_brand = _brand;

        lname.SetText(g_brand.name);

        if(_brand.brand_id == ProductCategoryManager.Instance.Brand)
        {
            SetStatus(true);
            return true;
        }
        SetStatus(false);
        return false;
    }

    private void OnClick() {
        if (ProductCategoryManager.Instance.OnBrandChange != null) {
            // An empty key sends the empty string, which BrandItemGroup treats as the all-brands
            // entry; any other key sends brand_id.
            ProductCategoryManager.Instance.OnBrandChange(g_brand.key == string.Empty ? g_brand.key : g_brand.brand_id);
        }
    }

}
