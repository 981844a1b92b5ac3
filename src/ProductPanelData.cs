/*
 * Holds the filter and paging state of a product browsing panel in one lazily created shared
 * instance. The Brand, Function, LifeStyle and Search setters each reset page, store the value,
 * record it in SelectItem and notify OnValueChange. SomeValueChange instead applies several
 * filters at once and sends a single CategoryType.Some notification. GetCustomData fetches custom
 * product pages through DataManager, and InitCustomData turns each reply into ProductItemData
 * lists for ProductItemCustomDataChangeDelegate. InitCategory and InitChooseItemData fill lookup
 * maps from server hashtables, and Clean and CleanWhenExit reset state on leaving.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ProductPanelData
{
    static ProductPanelData instance = null;
    private string module = "C4";
    private string brand = string.Empty;
    private string function = string.Empty;
    private string search = string.Empty;

    private string lifeStyle;


    System.Collections.ArrayList allBrands = new System.Collections.ArrayList();

    private string replaceCategory = string.Empty;
    private string replaceModule = string.Empty;
    public Action<CategoryType, string> OnValueChange;
    public bool isInitFinish = false;
    public OnProductItemCustomDataChange ProductItemCustomDataChangeDelegate;

    /// <summary>
    /// 某个类型的数据是否加载完成
    /// </summary>
    public bool CurrentTypeDataInitFinish = false;

    public ProductPanelData()
    {

    }
    /// <summary>
    /// Created on first access and returned on every later call, so state set through it persists
    /// until Clean or CleanWhenExit.
    /// </summary>
    public static ProductPanelData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ProductPanelData();
            }
            return instance;
        }
    }

    public string Module
    {
        get
        {
            return this.module;
        }
        // Acts only when the value changes and OnValueChange has a listener; otherwise the
        // assignment is dropped. A real change clears brand, function and search and records the
        // module in SelectItem, but unlike the other setters it invokes no OnValueChange.
        set
        {

            if (this.module != value && OnValueChange != null)
            {
                this.brand = string.Empty;
                this.function = string.Empty;
                this.search = string.Empty;
                this.page = 0;
                this.module = value;
                AddSelectItem(CategoryType.Module, value);
            }
        }
    }

    public string ZHModule
    {
        get
        {
            // Any code other than "C3", including the "C4" default, maps to the furniture label.
            return module == "C3" ? "装饰物":"家具";
        }
    }



    //所有的品牌数据
    public System.Collections.ArrayList AllBrand
    {
        // Clears and refills the same list on every get, so a list kept from an earlier get
        // changes on the next one. It holds each brand's identify in GetSortBrands order.
        get
        {
            allBrands.Clear();

            foreach (brand item in ProductCategoryManager.Instance.GetSortBrands())
            {
                allBrands.Add(item.identify);
            }
            return allBrands;
        }
    }

    public string Brand
    {
        get
        {
            return this.brand;
        }
        set
        {
            // A change is ignored entirely while nothing listens on OnValueChange, so subscribe
            // before setting. A real change restarts paging at page 0 before notifying; Function,
            // LifeStyle and Search follow the same rule.
            if (this.brand != value && OnValueChange != null)
            {

                this.page = 0;
                this.brand = value;
                AddSelectItem(CategoryType.Brand, value);
                OnValueChange(CategoryType.Brand, value);
            }

        }
    }

    public string Function
    {
        get
        {
            return this.function;
        }
        set
        {
            if (this.function != value && OnValueChange != null)
            {
                this.page = 0;
                this.function = value;
                AddSelectItem(CategoryType.Function, value);
                OnValueChange(CategoryType.Function, value);
            }

        }
    }

    public string LifeStyle
    {
        get
        {
            return this.lifeStyle;
        }
        set
        {
            if (this.lifeStyle != value && OnValueChange != null)
            {
                this.page = 0;
                this.lifeStyle = value;
                AddSelectItem(CategoryType.LifeStyle, value);
                OnValueChange(CategoryType.LifeStyle, value);
            }
        }
    }

    public string Search
    {
        get
        {
            return this.search;
        }
        set
        {
            if (this.search != value && OnValueChange != null)
            {
                this.page = 0;
                this.search = value;
                AddSelectItem(CategoryType.Search, value);
                OnValueChange(CategoryType.Search, value);
            }

        }

    }


    /// <summary>
    /// Applies each flagged filter without comparing it to the old value, resets page to 0 and
    /// sends one CategoryType.Some notification with an empty string. Listeners must therefore read
    /// the properties to learn what changed. Unlike the single setters, it writes nothing to
    /// SelectItem.
    /// </summary>
    public void SomeValueChange(bool ismodel, string module, bool isbrand, string brand, bool isfunction, string function, bool issearch, string search, bool islifestyle, string lifeStyle)
    {
        this.page = 0;
        if (ismodel == true)
        {
            this.module = module;
        }
        if (isbrand == true)
        {
            this.brand = brand;
        }
        if (isfunction == true)
        {
            this.function = function;
        }
        if (issearch == true)
        {
            this.search = search;
        }
        if (islifestyle == true)
        {
            this.lifeStyle = lifeStyle;
        }
        OnValueChange(CategoryType.Some, string.Empty);
    }


    /// <summary>
    /// Assigns brand, function, search and lifeStyle quietly. module stays as it is whatever
    /// ismodel says, page is kept, and no listener is told.
    /// </summary>
    public void ChangeSomeValue(bool ismodel, string module, bool isbrand, string brand, bool isfunction, string function, bool issearch, string search, bool islifestyle, string lifeStyle)
    {
        if (isbrand == true)
        {
            this.brand = brand;
        }
        if (isfunction == true)
        {
            this.function = function;
        }
        if (issearch == true)
        {
            this.search = search;
        }
        if (islifestyle == true)
        {
            this.lifeStyle = lifeStyle;
        }
    }

    /// <summary>
    /// 替换面板需要切换的数据
    /// </summary>
    public string ReplaceCategory
    {
        set
        {
            this.replaceCategory = value;
        }
    }

    public string ReplaceModule
    {
        set
        {
            this.replaceModule = value;
        }
    }
    /// <summary>
    /// Returns false and changes nothing while ReplaceCategory is empty. Otherwise it makes the
    /// replace category the function filter, sets module from ReplaceModule and records both in
    /// SelectItem, without resetting page or notifying. CleanReplaceModlelInfo empties both inputs,
    /// so later calls return false.
    /// </summary>
    public bool SetReplaceModlelInfo()
    {

        if (replaceCategory == string.Empty)
        {
            return false;
        }
        else
        {
            this.function = replaceCategory;
            // Here "1" becomes the furniture code and anything else the decor code.
            this.module = replaceModule == "1" ? "C4" : "C3";
            AddSelectItem(CategoryType.Module, module);
            AddSelectItem(CategoryType.Function, function);
            return true;
        }
    }

    public void CleanReplaceModlelInfo()
    {
        this.replaceCategory = string.Empty;
        this.replaceModule = string.Empty;
    }


    /// <summary>
    /// 退出的时候清楚所有数据
    /// </summary>
    public void Clean()
    {
        // Restores the default filters and page. SelectItem, the category maps and custom paging
        // keep their contents.
        this.page = 0;
        this.module = "C4";
        this.brand = string.Empty;
        this.function = string.Empty;
        this.search = string.Empty;
        this.lifeStyle = string.Empty;//lifestyle
    }

    private Dictionary<CategoryType, string> SelectItem = new Dictionary<CategoryType, string>();
    /// <summary>
    /// 添加到选择列表
    /// </summary>
    /// <param name="name"></param>
    public void AddSelectItem(CategoryType categoryType, string name)
    {
        // Keeps one name per category; a second call for the same category replaces the earlier
        // name.
        if (!SelectItem.ContainsKey(categoryType))
        {
            SelectItem.Add(categoryType, name);
        }
        else
        {
            SelectItem[categoryType] = name;
        }
    }

    public string GetSelectItem(CategoryType categoryType)
    {
        if (SelectItem.ContainsKey(categoryType))
        {
            return SelectItem[categoryType];
        }
        // An unrecorded category reads as an empty string.
        return string.Empty;
    }

    public void CleanSelectItem()
    {
        SelectItem.Clear();
    }

    private int pagetotal = 1;
    public int Pagetotal
    {
        get
        {
            return this.pagetotal;
        }
        set
        {
            this.pagetotal = value;
        }
    }

    /// <summary>
    /// Page size, used here by the custom-data request.
    /// </summary>
    private int limit = 15;
    public int Limit
    {
        get
        {
            return limit;
        }
    }

    int page;

    public int Page
    {
        get
        {
            return this.page;
        }
        set
        {
            this.page = value;
        }
    }
    /// <summary>
    /// custom_pagetotal starts at 1000 only as a ceiling so that the first request goes out.
    /// InitCustomData then replaces it with the server's page_num, and CleanCustomData restores
    /// both values.
    /// </summary>
    int custom_page = 0;
    int custom_pagetotal = 1000;

    public void CleanCustomData()
    {
        custom_page = 0;
        custom_pagetotal = 1000;
    }


    public void GetCustomData()
    {
        // Once the page counter reaches the total, the delegate gets code 2 with a null list and
        // no request is sent.
        if (custom_page >= custom_pagetotal)
        {
            ProductItemCustomDataChangeDelegate(2, null);
            return;
        }
        else
        {
            // The callback runs InitCustomData first and increments custom_page after it, so the
            // next call asks for the page after the one the server reported.
            DataManager.Instance.CreateInterface().getcustombyUserid(DataManager.Instance.user_id, custom_page, limit, null, (data) =>
            {
                InitCustomData((Hashtable)data);
                custom_page++;
            });
        }
    }

    void InitCustomData(Hashtable hashtable)
    {
        custom_pagetotal = Convert.ToInt32(hashtable["page_num"]);
        // The counter follows the server's page. For example, a reply with page 2 and page_num 3
        // sets it to 2 and reports code 1 below. The increment in GetCustomData then makes it 3,
        // so the next GetCustomData reports code 2.
        this.custom_page = Convert.ToInt32(hashtable["page"]);
        ArrayList arrayList = (ArrayList)hashtable["list"];
        List<ProductItemData> l_itemdatas = new List<ProductItemData>();
        foreach (var item in arrayList)
        {
            ProductItemData itemdata = new ProductItemData();
            itemdata.uid = Paca.Utils.PacaUtils.ConvertDateTimeInt(DateTime.Now);

            // Each entry needs sku_id.$id and c_brand. A missing name becomes "NULL", and a
            // missing picsrc becomes an empty image source.
            itemdata.id = ((Hashtable)item).GetHashtable("sku_id")["$id"].ToString();
            itemdata.type = "sku";
            itemdata.ProductItemDataType = ProductItemDataType.Sku_Spu;
            itemdata.brand_id = ((Hashtable)item)["c_brand"].ToString();
            itemdata.name = ((Hashtable)item)["name"] == null ? "NULL" : ((Hashtable)item)["name"].ToString();
            itemdata.imageSrc = ((Hashtable)item)["picsrc"] == null ? string.Empty : ((Hashtable)item)["picsrc"].ToString();
            l_itemdatas.Add(itemdata);

        }
        if (this.ProductItemCustomDataChangeDelegate != null)
        {
            // Code 0 means an empty page, and code 1 means a page with items while custom_page is
            // still below the total. A nonempty page whose reported page is at or past the total
            // is not passed on.
            if (l_itemdatas.Count == 0)
            {
                ProductItemCustomDataChangeDelegate(0, l_itemdatas);
            }
            else if (custom_page < custom_pagetotal)
            {
                ProductItemCustomDataChangeDelegate(1, l_itemdatas);
            }
        }
    }
    /// <summary>
    /// 初始化分类数据
    /// </summary>
    /// <param name="hashtable"></param>
    public Dictionary<string, string> Map_Category_Name = new Dictionary<string, string>();
    public Dictionary<string, string> Map_Category_ParentCategory = new Dictionary<string, string>();
    /// <summary>
    /// Walks a category tree depth-first in GetSortKeys order, mapping each identify to its name
    /// and to parent_identify. An entry with items recurses with its own identify as the parent. A
    /// repeated identify overwrites its earlier mappings, so the last one read wins.
    /// </summary>
    public void InitCategory(Hashtable hashtable, string parent_identify)
    {
        var sortKeys = hashtable.GetSortKeys();
        foreach (var key in sortKeys)
        {
            string identify = hashtable.GetHashtable(key)["identify"].ToString();
            string name = hashtable.GetHashtable(key)["name"].ToString();

            if (Map_Category_ParentCategory.ContainsKey(identify))
            {
                Map_Category_ParentCategory[identify] = parent_identify;
            }
            else
            {
                Map_Category_ParentCategory.Add(identify, parent_identify);
            }

            if (Map_Category_Name.ContainsKey(identify))
            {
                Map_Category_Name[identify] = name;
            }
            else
            {
                Map_Category_Name.Add(identify, name);
            }

            if (hashtable.GetHashtable(key).ContainsKey("items"))
            {
                InitCategory(hashtable.GetHashtable(key).GetHashtable("items"), identify);
            }

        }
    }



    public Dictionary<string, Dictionary<string, string>> Map_BrandIdentify_Name = new Dictionary<string, Dictionary<string, string>>();

    public Dictionary<string, Dictionary<string, string>> Map_MakeupIdentify_Name = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// 初始化二级列表数据 品牌,风格,款式,材质,光源
    /// </summary>
    /// <param name="hashtable"></param>
    public void InitChooseItemData(Hashtable hashtable, CategoryType categoryType, string Model)
    {
        // Only CategoryType.Brand entries are stored, in the inner map kept under Model. Other
        // types still read identify and name from every entry, so both must exist, but nothing is
        // kept. Map_MakeupIdentify_Name is not filled here.
        var sortKeys = hashtable.GetSortKeys();
        foreach (var key in sortKeys)
        {
            string identify = hashtable.GetHashtable(key)["identify"].ToString();
            string name = hashtable.GetHashtable(key)["name"].ToString();

            if (categoryType == CategoryType.Brand)
            {
                if (!Map_BrandIdentify_Name.ContainsKey(Model))
                {
                    Map_BrandIdentify_Name.Add(Model, new Dictionary<string, string>());
                }
                if (Map_BrandIdentify_Name[Model].ContainsKey(identify))
                {
                    Map_BrandIdentify_Name[Model][identify] = name;
                }
                else
                {
                    Map_BrandIdentify_Name[Model].Add(identify, name);
                }

            }
        }
    }
    /// <summary>
    /// Compared with Clean alone, this also empties SelectItem and lowers isInitFinish. The
    /// category maps and custom paging keep their contents.
    /// </summary>
    public void CleanWhenExit()
    {
        isInitFinish = false;
        Clean();
        CleanSelectItem();
    }
}
