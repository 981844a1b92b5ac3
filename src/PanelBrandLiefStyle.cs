/*
 * Drives a panel that picks a brand and then one of that brand's life styles, keeping local copies
 * of the choice and writing them back to ProductCategoryManager. OnEnable copies the manager's
 * Brand, LifeStyle and PLifeStyle and subscribes to its change events. Start builds the brand
 * list, then the life-style block below it, and sets the label. Each handler updates the manager,
 * rebuilds or relabels, reports through OnCloseEvent and may raise OnFilterChange with a code and
 * key. The content height is the brand group height, plus the life-style panel's height when a
 * brand is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBrandLiefStyle : MonoBehaviour
{
    public string g_brand = string.Empty;
    public string g_lifestyle = string.Empty;
    public string g_lifestyle_pkey = string.Empty;

    public Text brand;
    public Text lifeStyle;


    public BrandItemGroup brandItemGroup;
    public LiefStyleItemPanel liefStyleItemPanel;

    public ScrollRect ScrollRect;

    public Button BtnClose;
    public System.Action<string, string, bool> OnCloseEvent;
    /// <summary>
    /// Reset in OnEnable and set by each handler branch that acts, then passed to OnCloseEvent.
    /// </summary>
    bool isExe = false;

    /// <summary>
    /// The brand group's bottom offset, captured in InitBrand before InitLifeStyle uses it to place
    /// the life-style panel.
    /// </summary>
    float top;
    /// <summary>
    /// Filled through ref by brandItemGroup.Init.
    /// </summary>
    public bool iscontainSelected;
    void Start()
    {
        // InitBrand already calls InitLifeStyle, so the life-style block is built twice on start.
        InitBrand();
        InitLifeStyle();
        ChangeLifeStyle();
        BtnClose.onClick.AddListener(OnClose);
    }

    void OnEnable()
    {
        this.isExe = false;
        this.g_brand = ProductCategoryManager.Instance.Brand;
        this.g_lifestyle = ProductCategoryManager.Instance.LifeStyle;
        this.g_lifestyle_pkey = ProductCategoryManager.Instance.PLifeStyle;
        ProductCategoryManager.Instance.OnBrandChange += OnBrandChange;
        ProductCategoryManager.Instance.OnLifeStyleChange += OnLifeStyleChange;
    }

    void OnDisable()
    {
        ProductCategoryManager.Instance.OnBrandChange -= OnBrandChange;
        ProductCategoryManager.Instance.OnLifeStyleChange -= OnLifeStyleChange;
    }

    void OnLifeStyleChange(string[] lifeStyle)
    {
        this.isExe = true;
        // Index 0 holds the parent key and index 1 the child key.
        g_lifestyle_pkey = lifeStyle[0];

        g_lifestyle = lifeStyle[1];
        // With no child key (a group's "all" entry) the parent key is stored.
        ProductCategoryManager.Instance.LifeStyle = g_lifestyle == string.Empty ? g_lifestyle_pkey : g_lifestyle;
        ChangeLifeStyle();
        OnClose();
        // Brand is written back and the filter raised, with code 1 and the child key, only if a
        // filter listener exists.
        if (ProductCategoryManager.Instance.OnFilterChange != null)
        {
            ProductCategoryManager.Instance.Brand = g_brand;

            ProductCategoryManager.Instance.OnFilterChange(1, g_lifestyle);
        }
    }

    void OnBrandChange(string brand)
    {

        if (brand == string.Empty)//表示全部品牌
        {
            // Choosing all brands hides the life-style block through InitLifeStyle. When a filter
            // listener exists it clears LifeStyle and raises code 3 with an empty key.
            this.isExe = true;
            g_brand = brand;
            ProductCategoryManager.Instance.Brand = g_brand;
            InitLifeStyle();
            OnClose();
            if (ProductCategoryManager.Instance.OnFilterChange != null)
            {
                ProductCategoryManager.Instance.Brand = g_brand;
                ProductCategoryManager.Instance.LifeStyle = string.Empty;

                ProductCategoryManager.Instance.OnFilterChange(3, string.Empty);
            }
        }
        else if (g_brand != brand)
        {
            // A different brand resets the life-style keys and rebuilds the panel for that brand.
            // The panel stays open, with no OnClose or filter call, and the content is moved to
            // half the brand group height.
            this.isExe = true;
            g_brand = brand;
            ProductCategoryManager.Instance.Brand = g_brand;
            g_lifestyle = string.Empty;
            g_lifestyle_pkey = string.Empty;
            this.InitLifeStyle();
            this.liefStyleItemPanel.SetSelectLiefStyle(string.Empty, string.Empty, false);
            this.lifeStyle.gameObject.SetActive(false);
            this.ScrollRect.content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, brandItemGroup.height / 2);

        }
        else
        {
            // Choosing the same brand again acts only when no life style is chosen, working like
            // picking the brand's all entry; otherwise nothing happens and isExe is left as it
            // was.
            if (g_lifestyle == string.Empty && g_lifestyle_pkey == string.Empty)
            {
                this.liefStyleItemPanel.SetSelectLiefStyle(string.Empty, string.Empty, true);
                ProductCategoryManager.Instance.LifeStyle = string.Empty;
                ChangeLifeStyle();
                OnClose();
                if (ProductCategoryManager.Instance.OnFilterChange != null)
                {
                    ProductCategoryManager.Instance.Brand = g_brand;

                    ProductCategoryManager.Instance.OnFilterChange(1, g_lifestyle);
                }
            }
        }
    }


    void OnClose()
    {
        if (OnCloseEvent != null)
            OnCloseEvent(g_brand, g_lifestyle, this.isExe);
    }


    public void InitBrand()
    {
        top = brandItemGroup.GetComponent<RectTransform>().offsetMin.y;

        // The content is first sized to the brand list alone; InitLifeStyle then resizes it.
        float height = brandItemGroup.Init(ProductCategoryManager.Instance.Module, ref iscontainSelected).height;
        float width = brandItemGroup.GetComponent<RectTransform>().sizeDelta.x;

        ScrollRect.content.sizeDelta = new Vector2(width, height);
        InitLifeStyle();
    }

    public void InitLifeStyle()
    {
        // An empty brand means all brands, so the life-style label and panel are hidden and the
        // content fits the brand list only.
        if (g_brand == string.Empty)
        {
            this.brand.text = DataManager.Instance.getLanguageValue("allBrand");
            this.lifeStyle.gameObject.SetActive(false);
            this.liefStyleItemPanel.gameObject.SetActive(false);
            float height = brandItemGroup.height;
            float width = brandItemGroup.GetComponent<RectTransform>().sizeDelta.x;
            ScrollRect.content.sizeDelta = new Vector2(width, height);

        }
        else
        {
            this.brand.text = ProductCategoryManager.Instance.GetBrandName(g_brand);
            this.liefStyleItemPanel.gameObject.SetActive(true);
            float height = brandItemGroup.height;
            // Both vertical offsets become top minus the brand group height, e.g. 400 and -20 give
            // -420, shifting the panel below the brand list.
            this.liefStyleItemPanel.GetComponent<RectTransform>().offsetMin = new Vector2(0, height * -1+top);
            this.liefStyleItemPanel.GetComponent<RectTransform>().offsetMax = new Vector2(0, height * -1+top);

            float width = this.liefStyleItemPanel.GetComponent<RectTransform>().sizeDelta.x;
            // The panel's height comes from its InitHight, which is at least 350.
            float c_height = this.liefStyleItemPanel.Init(ProductCategoryManager.Instance.GetBrandLief(g_brand)).height;

            ScrollRect.content.sizeDelta = new Vector2(width, height + c_height);
        }
    }
    public void ChangeLifeStyle()
    {
        this.lifeStyle.gameObject.SetActive(true);
        // The branch is chosen by the parent key, while the name lookup uses the child key.
        if (g_lifestyle_pkey == string.Empty)
        {
            this.lifeStyle.text = DataManager.Instance.getLanguageValue("allLifeStyle");
        }
        else
        {
            this.lifeStyle.text = ProductCategoryManager.Instance.GetLifeStyleName(g_lifestyle, true);
        }
    }
}
