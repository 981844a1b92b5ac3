/*
 * Shows a filtered product list that loads one page at a time and lets the user pick one product.
 * Show creates the panel and wires it to ProductPanelData, so changes there restart the list.
 * Start, and each scroll to the end (AddElement), request a page through InitOnePageiItem, and
 * InitChildItem turns the reply's list into tiles. Filter choices sit in ProductCategoryManager
 * until OnFilterChange copies them into ProductPanelData, whose values PageFilters joins into one
 * key. finishOnePage, pageAsked and islast decide whether a page may be requested. Clicking a tile
 * closes the panel and raises OnProductPanelClose with that tile.
 */
using Paca.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class ProductPanel : MonoBehaviour
{
    /// <summary>
    /// Adds one product tile per list entry (a reply Hashtable) under the list's content, one a frame, then calls onDone.
    /// </summary>
    IEnumerator InitChildItem(ArrayList list, Action onDone)
    {
        // Adding one tile per frame spreads the instantiation cost over frames. A null list counts
        // as empty, and onDone still runs.
        Transform content = ScrollRect_Product.GetComponent<ScrollRect>().content;
        foreach (object data in list ?? new ArrayList())
        {
            ProductItem item = Instantiate(Resources.Load<ProductItem>("Prefabs/ProductPanel/ProductItem"), content);
            item.name = "ProductItem";
            // Tiles get the down-tip mode only when the panel was shown with
            // ProductItemType.DownTip.
            item.isDownModel = productItemType == ProductItemType.DownTip;
            item.onclick = OnClick_ProductItem;
            item.InitData(data, null, new Vector2(220f, 220f));
            item.gameObject.SetActive(true);
            // Tiles are tracked here so OnClearData can destroy them when the list restarts.
            productList.Add(item.gameObject);
            yield return null;
        }
        if (onDone != null)
            onDone();
    }

    /// <summary>
    /// Init runs here, before Start, so the button handlers and the ProductPanelData hook exist
    /// before the first page is requested.
    /// </summary>
    public static ProductPanel Show(Transform parent, ProductItemType productItemType)
    {
        ProductPanel productPanel = Instantiate(Resources.Load<ProductPanel>("Prefabs/ProductPanel/ProductPanel"));
        productPanel.transform.SetParent(parent, false);
        productPanel.productItemType = productItemType;
        productPanel.Init();
        return productPanel;
    }
    public GameObject LoadPanel;
    /// <summary>
    /// Holds the tiles in the order they were added. OnEnable replaces it with fresh clones.
    /// </summary>
    public List<GameObject> productList = new List<GameObject>();
    public ProductItemType productItemType;
    public Transform ProductControler;
    public MScrollView ScrollRect_Product;
    private ProductItem ProductItemSelect;
    private Action OnDataInitFinish;
    /// <summary>
    /// True while no page request is in flight. InitOnePageiItem clears it, and each branch of the
    /// reply sets it back.
    /// </summary>
    private bool finishOnePage = true;
    // The filters and page of the page request not yet answered.
    private string pageAsked;
    /// <summary>
    /// Example: Module "C4", Page 1 and every other field empty gives "C4,,,,,1". Because the page
    /// is part of the key, each page of the same filters gets a different key.
    /// </summary>
    private string PageFilters { get { return string.Join(",", ProductPanelData.Instance.Module, ProductPanelData.Instance.Brand, ProductPanelData.Instance.Function, ProductPanelData.Instance.Search, ProductPanelData.Instance.LifeStyle, ProductPanelData.Instance.Page); } }
    public MToggle Btn_Productlibrary;
    public Button Btn_Customized;
    public Button Btn_Collection;
    public Button Btn_UseHistory;
    public GameObject EmptyObject;
    public GameObject NoMoreObject;
    public Button toTop;
    /// <summary>
    /// Holds the coroutine that is adding tiles, so that a new request can stop it part-way. Tiles
    /// already added stay in productList.
    /// </summary>
    private IEnumerator initChildItem;
    /// <summary>
    /// Holds the "no more products" coroutine so that a repeat can stop the running one before
    /// starting again.
    /// </summary>
    private IEnumerator nomoreproduct_Enum;

    /// <summary>
    /// Filteritems is shown only while the list is scrolled past its limit. FilteritemsTwo also
    /// holds the brand-all and search-clear buttons.
    /// </summary>
    public Filteritems Filteritems; public Filteritems FilteritemsTwo;

    public GameObject BtnFunction;

    /// <summary>
    /// Holds the overlay sub-panels. AddPrefab shows it and RemovePrefab hides it.
    /// </summary>
    public Transform PrefabController;

    public Button Button_Search;
    public Button Button_Close;

    /// <summary>
    /// Set when a search changes the filters. It makes the next OnEnable reload the list.
    /// </summary>
    private bool needRefsh;

    /// <summary>
    /// Loads the first page and fills the filter labels. When the panel comes from Show, this runs
    /// after Init.
    /// </summary>
    private void Start()
    {
        LoadPanel.SetActive(false);
        EmptyObject.SetActive(false);
        InitOnePageiItem();
        InitFiter();
        // Created but not started here. Later code stops it before replacing it, which is harmless
        // for a coroutine that never started.
        nomoreproduct_Enum = NoMore_Anim();
    }

    /// <summary>
    /// True once a reply showed no further pages or no items. AddElement then shows the notice
    /// instead of requesting.
    /// </summary>
    private bool islast;
    IEnumerator NoMore_Anim()
    {
        NoMoreObject.SetActive(true);
        yield return new WaitForSeconds(2);
        NoMoreObject.SetActive(false);
        // Scrolling is enabled again only after the two-second notice ends.
        ScrollRect_Product.Enable = true;
    }

    private List<GameObject> InitProductsItemDate()
    {
        List<GameObject> result = new List<GameObject>();
        // Clones get consecutive uids from this base. With base N, three tiles get N, N+1 and N+2.
        long tempuid = PacaUtils.ConvertDateTimeInt(DateTime.Now);
        foreach (var item in productList)
        {
            // Each tile is cloned under the same parent and the original is destroyed. The
            // returned list becomes productList in OnEnable.
            var go = Instantiate(item, item.transform.parent);
            go.name = "ProductItem";
            go.GetComponent<ProductItem>().onclick = OnClick_ProductItem;
            go.GetComponent<ProductItem>().productItemData.uid = tempuid;
            tempuid++;
            result.Add(go);
            Destroy(item);
        }
        return result;
    }

    private void OnEnable()
    {
        // Each subscription here is undone in OnDisable, so a hidden panel does not react to
        // searches, filters or scrolling.
        ProductCategoryManager.Instance.OnSearch += OnSearch;
        ProductCategoryManager.Instance.OnFilterChange += OnFilterChange;

        ScrollRect_Product.OnScrollOverLimit += OnScrollOverLimit;
        ScrollRect_Product.OnScrollEnd += AddElement;

        productList = InitProductsItemDate();
        InitFiter();
        if (needRefsh)
        {
            needRefsh = false;
            // OnMtoggleChange ignores its arguments and restarts the list from the top.
            OnMtoggleChange(CategoryType.Some, string.Empty);
        }
    }

    private void OnDisable()
    {
        ProductCategoryManager.Instance.OnSearch -= OnSearch;
        ProductCategoryManager.Instance.OnFilterChange -= OnFilterChange;
        ScrollRect_Product.OnScrollEnd -= AddElement;
        ScrollRect_Product.OnScrollOverLimit -= OnScrollOverLimit;
    }

    private void OnSearch(string obj)
    {
        RemovePrefab(PrefabType.Search);
        // Code 2 marks the change as coming from a search, which makes OnFilterChange set
        // needRefsh.
        OnFilterChange(2, obj);
    }

    /// <summary>
    /// Copies the pending choices from ProductCategoryManager into ProductPanelData. Before
    /// copying, it clears a brand that is no longer listed, a lifestyle the brand lacks, and both
    /// when the module moves from C4 to C3. The panels pass arg1 1 and a search passes 2. arg2 is
    /// unused.
    /// </summary>
    private void OnFilterChange(int arg1, string arg2)
    {
        EmptyObject.SetActive(false);
        if (!ProductCategoryManager.Instance.IsContainBrand(ProductCategoryManager.Instance.Brand))
        {
            ProductCategoryManager.Instance.Brand = string.Empty;
        }
        if (!ProductCategoryManager.Instance.IsBrandContainLifeStyle(ProductCategoryManager.Instance.Brand))
        {
            ProductCategoryManager.Instance.LifeStyle = string.Empty;
        }
        if (ProductCategoryManager.Instance.Module == "C3" && ProductPanelData.Instance.Module == "C4")
        {
            ProductCategoryManager.Instance.Brand = string.Empty;
            ProductCategoryManager.Instance.LifeStyle = string.Empty;
        }
        // The value pairs go in the order module, brand, function, search, lifestyle, the same
        // order PageFilters joins.
        ProductPanelData.Instance.SomeValueChange(
            true, ProductCategoryManager.Instance.Module,
            true, ProductCategoryManager.Instance.Brand
            , true, ProductCategoryManager.Instance.Function,
           true, ProductCategoryManager.Instance.Search,
           true, ProductCategoryManager.Instance.LifeStyle
             );
        InitFiter();
        if (arg1 == 2)
        {
            needRefsh = true;
        }
    }

    /// <summary>
    /// true shows the compact filter bar and the to-top button and hides BtnFunction. false does
    /// the reverse.
    /// </summary>
    private void OnScrollOverLimit(bool obj)
    {
        Filteritems.gameObject.SetActive(obj);
        BtnFunction.SetActive(!obj);
        toTop.gameObject.SetActive(obj);
    }

    private void Init()
    {
        // MToggleClick returns true for every call.
        Btn_Productlibrary.onClick = MToggleClick;
        Btn_Customized.onClick.AddListener(() => { ShowMessage("developing"); });
        Btn_Collection.onClick.AddListener(() => { ShowMessage("developing"); });
        Btn_UseHistory.onClick.AddListener(() => { ShowMessage("developing"); });

        Button_Close.onClick.AddListener(Close);
        Button_Search.onClick.AddListener(Search);
        toTop.onClick.AddListener(ToTop);
        BtnFunction.GetComponent<Button>().onClick.AddListener(OnFunction);
        Filteritems.BtnFunction.GetComponent<Button>().onClick.AddListener(OnFunction);
        Filteritems.BtnBrand.GetComponent<Button>().onClick.AddListener(OnBrand);
        FilteritemsTwo.BtnBrand.GetComponent<Button>().onClick.AddListener(OnBrand);
        FilteritemsTwo.BtnBrandAll.GetComponent<Button>().onClick.AddListener(OnBrand);
        FilteritemsTwo.BtnSearch.GetComponent<Button>().onClick.AddListener(SrarchClose);
        // Lifestyle buttons open the brand panel, because brand and lifestyle are chosen in one
        // sub-panel.
        Filteritems.BtnlifeStyle.GetComponent<Button>().onClick.AddListener(OnBrand);
        FilteritemsTwo.BtnlifeStyle.GetComponent<Button>().onClick.AddListener(OnBrand);
        // OnValueChange is assigned with =, so it replaces any handler an earlier panel left on
        // the shared ProductPanelData.
        ProductPanelData.Instance.AddSelectItem(CategoryType.Module, "C4");
        ProductPanelData.Instance.OnValueChange = OnMtoggleChange;
    }

    /// <summary>
    /// Clears the search in both stores and refreshes the labels, but does not reload the list.
    /// </summary>
    private void SrarchClose()
    {
        ProductCategoryManager.Instance.Search = string.Empty;
        ProductPanelData.Instance.Search = string.Empty;
        InitFiter();
    }

    private void OnBrand()
    {
        AddPrefab(PrefabType.Brand);
    }

    private void OnFunction()
    {
        AddPrefab(PrefabType.Function);
    }

    private void Search()
    {
        AddPrefab(PrefabType.Search);
    }

    private void ToTop()
    {
        // Putting the content's offsetMax back to zero returns its top edge to the viewport top.
        ScrollRect_Product.GetComponent<ScrollRect>().content.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
    }

    PanelBrandLiefStyle panel_Brand_LiefStyle;
    /// <summary>
    /// The panel is built on first access and stretched to fill PrefabController. RemovePrefab
    /// destroys it, so the next access builds a new one.
    /// </summary>
    public PanelBrandLiefStyle Panel_Brand_LiefStyle
    {
        get
        {
            if (panel_Brand_LiefStyle == null)
            {
                panel_Brand_LiefStyle = Instantiate(Resources.Load<PanelBrandLiefStyle>("Prefabs/ProductPanel/Panel_Brand_LiefStyle"));
                panel_Brand_LiefStyle.transform.SetParent(PrefabController, false);
                panel_Brand_LiefStyle.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                panel_Brand_LiefStyle.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                panel_Brand_LiefStyle.OnCloseEvent = (brand, lifestyle, isExe) =>
                {
                    RemovePrefab(PrefabType.Brand);
                    // isExe applies the selection. Otherwise the manager's brand and lifestyle go
                    // back to the values already applied.
                    if (isExe)
                    {

                        OnFilterChange(1, string.Empty);
                    }
                    else
                    {
                        ProductCategoryManager.Instance.Brand = ProductPanelData.Instance.Brand;
                        ProductCategoryManager.Instance.LifeStyle = ProductPanelData.Instance.LifeStyle;
                    }
                };
            }
            return panel_Brand_LiefStyle;
        }
    }

    PanelSelectFunction panel_SelectFunction;
    public PanelSelectFunction Panel_SelectFunction
    {
        get
        {
            if (panel_SelectFunction == null)
            {
                panel_SelectFunction = Instantiate(Resources.Load<PanelSelectFunction>("Prefabs/ProductPanel/Panel_SelectFunction"));
                panel_SelectFunction.transform.SetParent(PrefabController, false);
                panel_SelectFunction.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                panel_SelectFunction.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                // The field is already set at this point, so reading the property here returns it
                // instead of building again.
                Panel_SelectFunction.Button_Search.onClick.AddListener(() =>
                {
                    RemovePrefab(PrefabType.Function);
                    Search();
                });
                Panel_SelectFunction.OnCloseEvent = (isexe) =>
                {
                    if (isexe)
                    {
                        OnFilterChange(1, string.Empty);
                    }
                    else
                    {
                        // On cancel, the pending module goes back to the applied one.
                        ProductCategoryManager.Instance.Module = ProductPanelData.Instance.Module;
                    }
                    RemovePrefab(PrefabType.Function);
                };
            }
            return panel_SelectFunction;
        }
    }

    PanelSerach panel_Sreach;
    public PanelSerach Panel_Sreach
    {
        get
        {
            if (panel_Sreach == null)
            {
                panel_Sreach = Instantiate(Resources.Load<PanelSerach>("Prefabs/ProductPanel/Panel_Sreach"));
                panel_Sreach.transform.SetParent(PrefabController, false);
                panel_Sreach.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                panel_Sreach.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            }
            return panel_Sreach;
        }
    }

    /// <summary>
    /// Shows the container with its offsets reset, then shows the requested panel. Other panels
    /// keep their current state.
    /// </summary>
    void AddPrefab(PrefabType prefabType)
    {
        PrefabController.gameObject.SetActive(true);
        if (prefabType == PrefabType.Search)
        {
            PrefabController.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            PrefabController.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            Panel_Sreach.gameObject.SetActive(true);
        }
        if (prefabType == PrefabType.Function)
        {
            PrefabController.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            PrefabController.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            Panel_SelectFunction.gameObject.SetActive(true);
        }
        if (prefabType == PrefabType.Brand)
        {
            PrefabController.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            PrefabController.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            Panel_Brand_LiefStyle.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Hides the container for any type. Search and function panels are only hidden and kept, but
    /// the brand panel is destroyed.
    /// </summary>
    public void RemovePrefab(PrefabType prefabType)
    {
        PrefabController.gameObject.SetActive(false);
        if (prefabType == PrefabType.Search)
        {
            Panel_Sreach.gameObject.SetActive(false);
        }
        if (prefabType == PrefabType.Function)
        {
            Panel_SelectFunction.gameObject.SetActive(false);
        }
        if (prefabType == PrefabType.Brand)
        {
            Destroy(Panel_Brand_LiefStyle.gameObject);
        }
    }

    bool MToggleClick(MToggle arg1, bool arg2)
    {
        return true;
    }

    private void ShowMessage(string name)
    {
        DelayedMessage.ShowMessage(UIRoot.Instance.transform, name, 1f);
    }

    /// <summary>
    /// Any change to the data starts over: scroll to the top, destroy the current items, then load
    /// a page, even while a page for other filters is still loading or being added.
    /// </summary>
    private void OnMtoggleChange(CategoryType categoryType, string value)
    {
        // Clearing the items before requesting keeps old tiles from mixing with the new page.
        ToTop();
        OnClearData();
        // If a request for the same filters is already in flight, finishOnePage stays false and
        // InitOnePageiItem returns, so that reply still fills the list. pageAsked is null when
        // nothing is pending, so the flag is then forced true, which it already is.
        if (pageAsked != PageFilters)
            finishOnePage = true;
        InitOnePageiItem();
    }

    private void InitFiter()
    {
        Debug.Log("---------------------------" + ProductPanelData.Instance.Function);
        var str = ProductCategoryManager.Instance.GetFunctionName(ProductPanelData.Instance.Function, true);
        Debug.Log("---------------------------" + str);
        BtnFunction.GetComponent<Text>().text = str;
        Filteritems.InitData();
        FilteritemsTwo.InitData();
    }

    private void InitOnePageiItem()
    {
        if (!finishOnePage)
        {
            return;
        }
        finishOnePage = false;
        if (initChildItem != null)
        {
            // Stops the previous page's tile adding, so tiles from an older reply stop arriving.
            StopCoroutine(initChildItem);
        }
        LoadPanel.SetActive(true);
        // Only one page request may be in flight: finishOnePage is cleared here and set back in
        // every branch of the callback, so a later scroll-end that arrives early is ignored by the
        // guard above. A change to other filters passes the guard; the answer to the earlier
        // request is then dropped and its items stop being added.
        string asked = pageAsked = PageFilters;
        DataManager.Instance.CreateInterface().getproductlist(null, (obj) =>
        {
            // A reply whose key no longer matches belongs to filters that were replaced, so it is
            // dropped.
            if (asked != pageAsked)
                return;
            pageAsked = null;
            var pagetotal = ((Hashtable)obj).GetHashtableValue("pagetotal");
            var page = ((Hashtable)obj).GetHashtableValue("page");
            var limit = ((Hashtable)obj).GetHashtableValue("limit");
            var count = ((Hashtable)obj).GetHashtableValue("count");

            // A pagetotal of 0 means no products match, so the empty view is shown.
            if (pagetotal == 0)
            {
                ScrollRect_Product.Enable = true;
                finishOnePage = true;
                LoadPanel.SetActive(false);
                EmptyObject.SetActive(true);
            }
            else
            {
                // Example: page 2 with pagetotal 2 lands here. It shows the notice, marks the list
                // as last and adds none of the reply's items.
                if (page >= pagetotal)
                {
                    if (nomoreproduct_Enum != null)
                    {
                        StopCoroutine(nomoreproduct_Enum);
                    }
                    nomoreproduct_Enum = NoMore_Anim();
                    StartCoroutine(nomoreproduct_Enum);
                    ScrollRect_Product.Enable = true;
                    finishOnePage = true;
                    LoadPanel.SetActive(false);
                    islast = true;
                }
                else
                {
                    ProductPanelData.Instance.Page = page;
                    ProductPanelData.Instance.Pagetotal = pagetotal;
                    if (count > 0)
                    {
                        EmptyObject.SetActive(false);
                        islast = false;
                        StartCoroutine(initChildItem = InitChildItem(((Hashtable)obj).GetHashtableArray("list"), () =>
                        {
                            // Example: Page 1, Limit 20 and count 50 gives 40 < 50, so the loader
                            // stays visible. Page 2 gives 60, so it is hidden.
                            if ((((ProductPanelData.Instance.Page + 1) * ProductPanelData.Instance.Limit) < count))
                            {

                            }
                            else
                            {
                                LoadPanel.SetActive(false);
                            }
                            // Forcing layout here updates the content size for the new tiles
                            // before scrolling is enabled again.
                            ScrollRect_Product.GetComponent<ScrollRect>().content.GetComponent<VerticalLayoutGroup>().SetLayoutVertical();
                            ScrollRect_Product.GetComponent<ScrollRect>().content.GetComponent<ContentImmediate>().GetPreferredSize();
                            ScrollRect_Product.Enable = true;
                            finishOnePage = true;
                        }));
                    }
                    else
                    {
                        islast = true;
                        ScrollRect_Product.Enable = true;
                        finishOnePage = true;
                        LoadPanel.SetActive(false);
                        EmptyObject.SetActive(true);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Destroy takes effect at frame end, but the list is emptied at once.
    /// </summary>
    private void OnClearData()
    {
        while (productList.Count > 0)
        {
            Destroy(productList[0]);
            productList.RemoveAt(0);
        }
    }

    bool temp_clickProductIterm = false;

    /// <summary>
    /// Close is invoked by its name string, so renaming Close would silently stop the delayed
    /// close.
    /// </summary>
    private void OnClick_ProductItem(ProductItem productItem)
    {
        temp_clickProductIterm = true;
        if (ProductItemSelect != productItem)
        {
            ProductItemSelect = productItem;
        }
        Invoke("Close", 0.05f);
    }

    private void Close()
    {
        // A pick made after a search clears only the search value in ProductPanelData and the
        // manager, and keeps needRefsh so the next OnEnable reloads. Any other close clears
        // needRefsh.
        if (temp_clickProductIterm && needRefsh)
        {
            temp_clickProductIterm = false;
            needRefsh = true;
            ProductPanelData.Instance.ChangeSomeValue(
                false, string.Empty,
                false, string.Empty,
                false, string.Empty,
                 true, string.Empty,
                 false, string.Empty
             );

            ProductCategoryManager.Instance.Search = string.Empty;
        }
        else
        {
            temp_clickProductIterm = false;
            needRefsh = false;
        }
        // ProductItemSelect is null when the panel is closed with its button rather than by a
        // pick.
        EventManager.Instance.TriggerEvent(EventKey.OnProductPanelClose, ProductItemSelect);
        ProductItemSelect = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs on OnScrollEnd. It returns true only when the last page was reached and the notice is
    /// shown. While a page is loading it does nothing and returns false.
    /// </summary>
    public bool AddElement(ScrollRect scrollRect)
    {
        if (finishOnePage && !islast)
        {
            // Incrementing Page first gives the request a new PageFilters key.
            ProductPanelData.Instance.Page++;
            InitOnePageiItem();
        }
        else if (finishOnePage && islast)
        {
            if (nomoreproduct_Enum != null)
            {
                StopCoroutine(nomoreproduct_Enum);
            }
            nomoreproduct_Enum = NoMore_Anim();
            StartCoroutine(nomoreproduct_Enum);
            return true;
        }
        return false;
    }
}
/// <summary>
/// Only DownTip changes tile behaviour in this panel.
/// </summary>
public enum ProductItemType
{
    Hard, Configurable, Normal, AR, DownTip
}
/// <summary>
/// Chooses which overlay AddPrefab and RemovePrefab act on.
/// </summary>
public enum PrefabType
{
    Search, Function, Brand
}
