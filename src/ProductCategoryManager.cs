/*
 * Holds the product category tree fetched from the server for two modules, C4 and C3, and the
 * current filter choices (page, module, brand, function, life style, search) on one lazily created
 * ProductCategoryManager. InitChoiceItem fetches C4 and then C3, and parses each returned
 * Hashtable through productCategory.Parse. That parse builds brand, life-style, function and
 * custom entries and gives each entry an integer order used for sorting. The name and list lookups
 * read the productCategory stored under the current Module, so InitChoiceItem must have finished
 * before they are called. Entries without an order draw numbers from static per-class counters
 * that start at 999 and keep rising across every parse, so they sort after entries with small
 * explicit orders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//产品分类管理
public class ProductCategoryManager {
  /// <summary>
  /// Stays null until the first read of Instance. The public constructor still allows other
  /// instances, and those do not share this state.
  /// </summary>
  static ProductCategoryManager initance;
  //分页数据
  int page = 0;
  /// <summary>
  /// 产品模块 C3装饰品C4家具
  /// </summary>
  string module = "C4";
  /// <summary>
  /// 品牌选项
  /// </summary>
  string brand = string.Empty;
  public Action<string> OnBrandChange;

  /// <summary>
  /// 功能选项
  /// </summary>
  string function = string.Empty;
  public Action<string> OnFunctionChange;

  /// <summary>
  /// 生活风格选项
  /// </summary>
  string lifeStyle;
  public Action<string[]> OnLifeStyleChange;
  /// <summary>
  /// Starts as an empty string, whereas lifeStyle stays null until LifeStyle is set or Clean runs.
  /// The PLifeStyle setter, unlike LifeStyle, keeps the current page.
  /// </summary>
  string plifeStyle = string.Empty;
  public Action<string> OnSearch;


  public Action<int, string> OnFilterChange;

  /// <summary>
  /// 搜索文字
  /// </summary>
  string search = string.Empty;

  /// <summary>
  /// 模块，功能分类，品牌，生活风格等分类数据 按model保存
  /// </summary>
  public Dictionary<string, productCategory> productCategorys = new Dictionary<string, productCategory>();

  public ProductCategoryManager() {
  }
  /// <summary>
  /// Creates the manager on first access and returns that same object on every later access.
  /// </summary>
  public static ProductCategoryManager Instance {
    get {
      if (initance == null) {
        initance = new ProductCategoryManager();
      }
      return initance;
    }
  }
  /// <summary>
  /// 页码
  /// </summary>
  public int Page {
    get {
      return this.page;
    }
    set {
      this.page = value;
    }
  }
  /// <summary>
  /// 产品类型模块
  /// </summary>
  public string Module {
    get {
      return this.module;
    }
    set {
      // Changing the module keeps the page, unlike Brand, Function, LifeStyle and Search. It also
      // changes which productCategorys entry every lookup reads, and that key must exist (C4 or C3
      // after InitChoiceItem) or those lookups throw KeyNotFoundException.
      if (this.module != value) {
        this.module = value;
      }
    }
  }
  /// <summary>
  /// 品牌
  /// </summary>
  public string Brand {
    get {
      return this.brand;
    }
    set {
      // Only a real change resets page, so assigning the same brand again keeps the current page.
      if (this.brand != value) {
        page = 0;
        this.brand = value;
      }
    }
  }
  /// <summary>
  /// 功能分类
  /// </summary>
  public string Function {
    get {
      return this.function;
    }
    set {
      if (this.function != value) {
        page = 0;
        this.function = value;
      }
    }
  }
  /// <summary>
  /// 生活风格
  /// </summary>
  public string LifeStyle {
    get {
      return this.lifeStyle;
    }
    set {
      if (this.lifeStyle != value) {
        page = 0;
        this.lifeStyle = value;
      }
    }
  }
  /// <summary>
  /// 生活风格
  /// </summary>
  public string PLifeStyle {
    get {
      return this.plifeStyle;
    }
    set {
      if (this.plifeStyle != value) {
        this.plifeStyle = value;
      }
    }
  }
  /// <summary>
  /// 搜索
  /// </summary>
  public string Search {
    get {
      return search;
    }
    set {
      if (search != value) {
        page = 0;
        search = value;
      }
    }
  }
  /// <summary>
  /// 清理数据
  /// </summary>
  public void Clean() {
    // Restores the defaults and keeps the fetched productCategorys. lifeStyle becomes an empty
    // string here rather than its initial null.
    page = 0;
    module = "C4";
    brand = string.Empty;
    function = string.Empty;
    search = string.Empty;
    lifeStyle = string.Empty;
  }
  //获取三级分类所属哪个分类
  public string BelongTowhich(string thirdclassfy) {
    // Returned when nothing matches, so an unknown identifier is reported as C3.
    string belong = "C3";
    // Walks every module, then every top-level function, then its items. It compares each item's
    // identify field, not its dictionary key, with the argument. The first match returns its
    // module key: for example, an item under C4 whose identify equals the argument yields C4.
    foreach (string key in productCategorys.Keys) {
      productCategory product=productCategorys[key];
      foreach(string functionKey in product.functionList.Keys) {
        function f=product.functionList[functionKey];
        foreach(string itemkey in f.items.Keys) {
          if (f.items[itemkey].identify.Equals(thirdclassfy)) {
            belong = key;
              return belong;
          }
        }
      }
    }
    return belong;
  }


  /// <summary>
  /// 初始化分类
  /// </summary>
  /// <param name="Finish"></param>
  public void InitChoiceItem(Action Finish) {
    //清理之前的数据
    productCategorys.Clear();

    //拉取家具数据
    GetproductCategory("C4", (value1) => {
      // Added inside the callback, so C4 is stored only after its fetch returns and the C3 request
      // starts only then. This makes the two fetches sequential. The Clear above keeps these Adds
      // from meeting an existing key.
      productCategorys.Add("C4", new productCategory().Parse("C4", value1));
      //拉去装饰品数据
      GetproductCategory("C3", (value2) => {
        productCategorys.Add("C3", new productCategory().Parse("C3", value2));
        //完成
        if (Finish != null) {
          // Reached only after both fetches have called back and both modules are stored.
          Finish();
          // Clearing the captured delegate makes a repeated callback skip Finish.
          Finish = null;
          
        }
      });
    });
  }

  /// <summary>
  /// Wraps DataManager's getproductcategory for one module type. The first callback passed to it is
  /// empty. The second casts its result to Hashtable, so a result of any other type throws
  /// InvalidCastException.
  /// </summary>
  private void GetproductCategory(string type, Action<Hashtable> Finish) {
    //从服务器端取得分类数据
    DataManager.Instance.CreateInterface().getproductcategory((OBJ) => {
    }, (OBJ) => {
      if (Finish != null) {
        Hashtable table = (Hashtable)OBJ;
        Finish(table);
        // Nulling the captured Finish passes a result on at most once per request.
        Finish = null;
      }
    }, type);
  }

  /// <summary>
  /// 取的排序完成的品牌
  /// </summary>
  /// <returns></returns>
  public List<brand> GetSortBrands() {
    // Each call re-sorts the module's brand order list in place through GetSortOrderBrand.
    return this.productCategorys[Module].GetSortOrderBrand();
  }

  internal bool IsBrandContainLifeStyle(string brand) {
    // The keys checked here come from the keys of the server's lifestyleList table.
    return this.productCategorys[Module].lifestyleList.ContainsKey(brand);
  }

  /// <summary>
  /// 取得指定id的品牌名称
  /// </summary>
  /// <param name="brand_id"></param>
  /// <returns></returns>
  public string GetBrandName(string brand_id) {
    // An empty id and the literal MagicBox both mean no brand filter and map to the localized
    // allBrand text.
    if (brand_id == string.Empty||brand_id.Equals("MagicBox")) {
      return DataManager.Instance.getLanguageValue("allBrand");
    }
    // Two-step lookup: brand_id maps to the brand's key through brandid_keys, then the key maps to
    // the brand. An id missing from brandid_keys throws KeyNotFoundException, which IsContainBrand
    // can check for first.
    var key = this.productCategorys[Module].brandid_keys[brand_id];
    return this.productCategorys[Module].brandList[key].name;
  }

  public bool IsContainBrand(string brand_id) {
    return this.productCategorys[Module].brandid_keys.ContainsKey(brand_id);
  }

  /// <summary>
  /// 取得功能列表
  /// </summary>
  /// <returns></returns>
  public List<function> GetSortFunction() {
    productCategory p = productCategorys[Module];
    return p.GetSortOrderFunctionList();
  }

  /// <summary>
  /// 根据ID获取功能名称
  /// </summary>
  /// <param name="functionid"></param>
  /// <returns></returns>
  public string GetFunctionName(string functionid, bool needFullName) {
    //If empty
    if (string.IsNullOrEmpty(functionid)) {
      // An empty id means no function filter. With needFullName it gives the all-ornaments text
      // for C3 and the all-furniture text for any other module; without it, an empty string.
      if (needFullName) {
        if (Module == "C3") {
          return DataManager.Instance.getLanguageValue("allOrnaments");
        } else {
          return DataManager.Instance.getLanguageValue("allFurniture");
        }
      } else {
        return string.Empty;
      }
    }
    Dictionary<string, function> _functionList = productCategorys[Module].functionList;
    // Top-level function keys are tried first. Then the item keys of each function are tried in
    // enumeration order, and the first item found is returned. An unknown id gives an empty
    // string.
    if (_functionList.ContainsKey(functionid)) {
      return _functionList[functionid].name;
    } else {
      foreach (function f in _functionList.Values) {
        if (f.items.ContainsKey(functionid)) {
          return f.items[functionid].name;
        }
      }
    }
    return string.Empty;
  }

  /// <summary>
  /// 获得指定id的品牌的生活风格列表
  /// </summary>
  /// <param name="brand"></param>
  /// <returns></returns>
  public brandLifeStyle GetBrandLief(string brand) {
    // Returns null rather than throwing when the brand has no life-style entry, so callers must
    // check for null.
    return this.productCategorys[Module].lifestyleList.ContainsKey(brand)
    ? this.productCategorys[Module].lifestyleList[brand] : null;
  }
  /// <summary>
  /// 取得指定id的生活风格名称
  /// </summary>
  /// <param name="id"></param>
  /// <returns></returns>
  public string GetLifeStyleName(string id,bool needFullName) {
    //If empty
    if (string.IsNullOrEmpty(id)) {
      if (needFullName) {
        return DataManager.Instance.getLanguageValue("allLifeStyle");
      } else {
        return string.Empty;
      }
    }
    // The Brand property, not the argument, selects the lifestyleList entry, so Brand must name an
    // existing entry for the current Module or the indexer throws. The id is tried as a leaf item
    // of that brand, then as a group, then as an item inside each group.
    if (this.productCategorys[Module].lifestyleList[Brand].Items_LifeStyleItem.ContainsKey(id)) {
      return this.productCategorys[Module].lifestyleList[Brand].Items_LifeStyleItem[id].name;
    }
    if (this.productCategorys[Module].lifestyleList[Brand].Items_LifeStyle.ContainsKey(id)) {
      return this.productCategorys[Module].lifestyleList[Brand].Items_LifeStyle[id].name;
    }
    foreach (lifeStyle l in this.productCategorys[Module].lifestyleList[Brand].Items_LifeStyle.Values) {
      if (l.items.ContainsKey(id)) {
        return l.items[id].name;
      }
    }
    return string.Empty;
  }
}


/// <summary>
/// Category data of one module, built by Parse from a server Hashtable. Each sortable kind keeps
/// three structures: a key-to-object dictionary, an order-to-key dictionary, and a list of orders
/// that the GetSortOrder methods sort and walk.
/// </summary>
public class productCategory {
  public string key;

  //品牌列表
  public Dictionary<string, brand> brandList = new Dictionary<string, brand>();

  //品牌id和key的关系
  public Dictionary<string, string> brandid_keys = new Dictionary<string, string>();
  //品牌order和key的关系
  public Dictionary<int, string> brandorder_keys = new Dictionary<int, string>();
  //品牌ordrer列表
  public List<int> brandorders = new List<int>();

  //生活风格列表
  public Dictionary<string, brandLifeStyle> lifestyleList = new Dictionary<string, brandLifeStyle>();

  //功能列表
  public Dictionary<string, function> functionList = new Dictionary<string, function>();
  //功能列表order和key的关系
  public Dictionary<int, string> functionListorder_keys = new Dictionary<int, string>();
  //功能列表order列表
  public List<int> functionListorders = new List<int>();


  /// <summary>
  /// 自定义类型列表
  /// </summary>
  public Dictionary<string, custom> product_custom = new Dictionary<string, custom>();
  /// <summary>
  /// Custom orders are stored unscaled and without collision bumping. Two custom entries with the
  /// same nonzero order therefore make the Add into this dictionary throw ArgumentException.
  /// </summary>
  public Dictionary<int, string> product_customorder_keys = new Dictionary<int, string>();
  public List<int> product_customorders = new List<int>();

  public productCategory() {
  }
  /// <summary>
  /// 解析数据
  /// </summary>
  /// <param name="key"></param>
  /// <param name="table"></param>
  /// <returns></returns>
  public productCategory Parse(string key, Hashtable table) {
    // Parse adds to the collections without clearing them, so a second Parse on the same instance
    // throws ArgumentException at the first repeated key. InitChoiceItem uses a new instance per
    // module.
    this.key = key;
    //品牌数据
    if (table.GetHashtable("brandList") != null) {
      foreach (DictionaryEntry item in table.GetHashtable("brandList")) {
        brand brand = new brand().Parse(item.Key.ToString(), (Hashtable)item.Value);
        brandList.Add(item.Key.ToString(), brand);
        // A zero order takes the next value of the static brand.offsetorder counter, which starts
        // at 999 and is never reset. The first unordered brand across all parses gets 999, scaled
        // to 9990 below; the next gets 1000, scaled to 10000.
        int order = (brand.order == 0 ? brand.offsetorder++ : brand.order);
        // Orders are scaled by ten so a collision can be bumped by one without landing on a
        // neighbour: three brands with order 3 become 30, 31 and 32.
        order = order * 10;
        while (brandorder_keys.ContainsKey(order)) {
          order++;
        }
        brandorder_keys.Add(order, brand.key);
        brandorders.Add(order);
        // Keyed by brand_id, so two brands sharing a brand_id make this Add throw
        // ArgumentException.
        brandid_keys.Add(brand.brand_id, brand.key);
      }
    }
    //生活风格列表
    if (table.GetHashtable("lifestyleList") != null) {
      foreach (DictionaryEntry item in table.GetHashtable("lifestyleList")) {
        lifestyleList.Add(item.Key.ToString(), new brandLifeStyle().Parse(item.Key.ToString(), (Hashtable)item.Value));
      }
    }
    //功能列表
    if (table.GetHashtable("functionList") != null) {
      foreach (DictionaryEntry item in table.GetHashtable("functionList")) {
        function f= new function().Parse(item.Key.ToString(), (Hashtable)item.Value);
        functionList.Add(item.Key.ToString(), f);

        // Uses the same ordering scheme as brands, with function.offsetorder as the counter. For
        // example, functions with orders 2, 2 and 0 get 20, 21 and ten times the counter's value.
        int order = (f.order == 0 ? function.offsetorder++ : f.order);
        order = order * 10;
        while (functionListorder_keys.ContainsKey(order)) {
          order++;
        }
        functionListorder_keys.Add(order, f.key);
        functionListorders.Add(order);
      }
    }
    if (table.GetHashtable("product_custom") != null) {
      foreach (DictionaryEntry item in table.GetHashtable("product_custom")) {
        custom customType = new custom().Parse(item.Key.ToString(), (Hashtable)item.Value);
        product_custom.Add(item.Key.ToString(), customType);
        // custom.Parse turns a missing order into 0, so such entries draw from custom.offsetorder
        // here.
        int order = (customType.order == 0 ? custom.offsetorder++ : customType.order);
        product_customorder_keys.Add(order, customType.key);
        product_customorders.Add(order);
      }
    }
    return this;
  }
  /// <summary>
  /// Sorts brandorders in place on each call and maps each order back to its brand through
  /// brandorder_keys. Because Parse bumped colliding orders, each order maps to exactly one brand.
  /// </summary>
  public List<brand> GetSortOrderBrand() {
    List<brand> brands = new List<brand>();
    brandorders.Sort();
    foreach (int order in brandorders) {
        var key = this.brandorder_keys[order];
      brands.Add(this.brandList[key]);

    }

    return brands;
  }
  /// <summary>
  /// Uses the same sort-and-map scheme as GetSortOrderBrand, over the function orders.
  /// </summary>
  public List<function> GetSortOrderFunctionList() {
    List<function> functions = new List<function>();
    functionListorders.Sort();
    foreach (int order in functionListorders) {
      string key = this.functionListorder_keys[order];
      functions.Add(functionList[key]);
    }
    return functions;
  }
  /// <summary>
  /// 获取自定义分类
  /// </summary>
  /// <returns></returns>
  public List<custom> GetSortOrderCustom() {
    List<custom> products = new List<custom>();
    product_customorders.Sort();
    for (int i=0;i< product_customorders.Count;i++) {
      int order =product_customorders[i];
      string key = this.product_customorder_keys[order];
      products.Add(product_custom[key]);
    }
    return products;
  }
}
/// <summary>
/// 品牌
/// </summary>
public class brand {
  /// <summary>
  /// Dictionary key under which productCategory stores this brand. brand_id is a separate
  /// identifier, linked to this key through brandid_keys.
  /// </summary>
  public string key;
  public string description;
  public string ename;
  public string pic;
  public string identify;
  public string brand_id;
  public string cname;
  public string name;
  public int order;
  /// <summary>
  /// Shared by every brand parsed in the process. productCategory.Parse post-increments it for each
  /// brand whose order is 0.
  /// </summary>
  public static int offsetorder = 999;

  public brand() {
  }
  public brand Parse(string key, Hashtable table) {
    this.key = key;
    // Convert.ToString gives an empty string when the Hashtable has no such key, so absent text
    // fields become empty strings.
    this.description = Convert.ToString(table["description"]);
    this.ename = Convert.ToString(table["ename"]);
    this.pic = Convert.ToString(table["pic"]);
    this.identify = Convert.ToString(table["identify"]);
    this.brand_id = Convert.ToString(table["brand_id"]);
    this.cname = Convert.ToString(table["cname"]);
    this.name = Convert.ToString(table["name"]);
    this.order = ExtensionMethods.GetHashtableValue(table,"order");
    return this;
  }
  /// <summary>
  /// Builds a brand from a language key instead of server data. An empty key uses the localized
  /// allBrand text.
  /// </summary>
  public brand Init(string key) {
    this.key = key;
    this.name = DataManager.Instance.getLanguageValue(key == string.Empty ? "allBrand" : key);
    return this;
  }
}
/// <summary>
/// 生活风格子项
/// </summary>
public class lifeStyleItem {
  /// <summary>
  /// Key of the parent: the lifeStyle key when lifeStyle.Parse creates the item, or the brand key
  /// when brandLifeStyle.Parse stores it as a leaf.
  /// </summary>
  public string pkey;
  public string key;
  public string description;
  public string ename;
  public string pic;
  public string identify;
  public string name;
  public int order;
  public static int offsetorder = 999;

  public lifeStyleItem() {
  }
  public lifeStyleItem Parse(string pkey, string key, Hashtable table) {
    this.pkey = pkey;
    this.key = key;
    this.description = Convert.ToString(table["description"]);
    this.ename = Convert.ToString(table["ename"]);
    this.pic = Convert.ToString(table["pic"]);
    this.identify = Convert.ToString(table["identify"]);
    this.name = Convert.ToString(table["name"]);
    // Convert.ToInt32 yields 0 for a missing order, which leads the caller to assign a value from
    // lifeStyleItem.offsetorder.
    this.order = Convert.ToInt32(table["order"]);

    return this;
  }
  public lifeStyleItem Init(string pkey, string key) {
    this.pkey = pkey;
    this.key = key;
    // An empty key falls back to the localized text for all.
    this.name = DataManager.Instance.getLanguageValue(key == string.Empty ? "all" : key);
    return this;
  }
}

/// <summary>
/// 生活风格
/// </summary>
public class lifeStyle {
  public string key;
  public string description;
  public string ename;
  public string pic;
  public string identify;
  public string name;
  public int order;
  public static int offsetorder = 999;

  /// <summary>
  /// 如过是生活风格，返回true
  /// </summary>
  public bool IsLifeStyle {
    // True for an entry with no sub-items, and false for an entry that holds items.
    get {
      return items.Count == 0;

    }
  }
  //子生活风格集合
  public Dictionary<string, lifeStyleItem> items = new Dictionary<string, lifeStyleItem>();
  public Dictionary<int, string> order_keys = new Dictionary<int, string>();
  public List<int> orders = new List<int>();

  public lifeStyle() {
  }
  public lifeStyle Parse(string key, Hashtable table) {
    this.key = key;
    this.description = Convert.ToString(table["description"]);
    this.ename = Convert.ToString(table["ename"]);
    this.pic = Convert.ToString(table["pic"]);
    this.identify = Convert.ToString(table["identify"]);
    this.name = Convert.ToString(table["name"]);
    this.order = ExtensionMethods.GetHashtableValue(table,"order");
    Hashtable t = table.GetHashtable("items");
    if (t != null) {
      foreach (DictionaryEntry item in t) {
        lifeStyleItem l = new lifeStyleItem().Parse(this.key, item.Key.ToString(), (Hashtable)item.Value);
        this.items.Add(item.Key.ToString(), l);
        //order
        int order = (l.order == 0 ? lifeStyleItem.offsetorder++ : l.order);
        this.order_keys.Add(order, l.key);
        this.orders.Add(order);
      }
    }
    return this;
  }
  public lifeStyle Init(string key) {
    this.key = key;
    this.name = DataManager.Instance.getLanguageValue(key);
    return this;
  }

  /// <summary>
  /// Sorts orders in place and maps each order back to its item through order_keys.
  /// </summary>
  public List<lifeStyleItem> GetSortOrderItem() {
    List<lifeStyleItem> sortedItems = new List<lifeStyleItem>();
    this.orders.Sort();
    for (int i = 0; i < this.orders.Count; i++) {
      int order = this.orders[i];
      string key = this.order_keys[order];
      sortedItems.Add(this.items[key]);
    }
    return sortedItems;
  }
}

/// <summary>
/// 品牌下的生活风格列表
/// </summary>
public class brandLifeStyle {
  public string key;
  public Dictionary<string, lifeStyle> Items_LifeStyle = new Dictionary<string, lifeStyle>();
  public Dictionary<string, lifeStyleItem> Items_LifeStyleItem = new Dictionary<string, lifeStyleItem>();

  public List<lifeStyle> LifeStyles = new List<lifeStyle>();
  public List<lifeStyleItem> LifeStyleItems = new List<lifeStyleItem>();

  public brandLifeStyle() {
  }

  Dictionary<int, string> order_keys = new Dictionary<int, string>();
  List<int> orders = new List<int>();
  public brandLifeStyle Parse(string key, Hashtable table) {
    this.key = key;
    foreach (DictionaryEntry item in table) {
      // An entry with a non-empty items table becomes a lifeStyle group. Any other entry,
      // including one with an empty items table, becomes a leaf lifeStyleItem whose pkey is this
      // brand key.
      if (table.GetHashtable(item.Key).GetHashtable("items")!=null&& table.GetHashtable(item.Key).GetHashtable("items").Count>0) {
        lifeStyle l = new lifeStyle().Parse(item.Key.ToString(), (Hashtable)item.Value);
        this.Items_LifeStyle.Add(item.Key.ToString(), l);
        int order = (l.order == 0 ? lifeStyle.offsetorder++ : l.order);
        // Groups and leaves share order_keys, so their orders must be distinct across both kinds
        // or this Add throws ArgumentException.
        this.order_keys.Add(order, l.key);
        this.orders.Add(order);
      } else {
        lifeStyleItem lifeStyleItem = new lifeStyleItem().Parse(key, item.Key.ToString(), (Hashtable)item.Value);
        this.Items_LifeStyleItem.Add(item.Key.ToString(), lifeStyleItem);
        int order = (lifeStyleItem.order == 0 ? lifeStyleItem.offsetorder++ : lifeStyleItem.order);
        this.order_keys.Add(order, lifeStyleItem.key);
        this.orders.Add(order);
      }
    }
    // Fills LifeStyles and LifeStyleItems once, at parse time. Later changes to the dictionaries
    // do not refresh these lists.
    this.GetSortOrderItem();
    return this;
  }
  /// <summary>
  /// Walks the combined sorted orders and routes each key to the list of its kind, so both lists
  /// come out in ascending order. For example, orders 1 (group A), 2 (leaf B) and 3 (group C) give
  /// LifeStyles A, C and LifeStyleItems B.
  /// </summary>
  void GetSortOrderItem() {
    LifeStyles.Clear();
    LifeStyleItems.Clear();
    this.orders.Sort();
    for (int i = 0; i < this.orders.Count; i++) {
      int order = this.orders[i];
      string key = this.order_keys[order];
      if (Items_LifeStyle.ContainsKey(key)) {
        LifeStyles.Add(Items_LifeStyle[key]);
      }
      if (Items_LifeStyleItem.ContainsKey(key)) {
        LifeStyleItems.Add(Items_LifeStyleItem[key]);
      }
    }
  }
}

/// <summary>
/// 功能列表下的子项
/// </summary>
public class functionItem {
  /// <summary>
  /// Key of the owning function, set by function.Parse.
  /// </summary>
  public string pkey;
  public string key;
  public string description;
  public string ename;
  public string identify;
  public string vertical_status;
  public string name;
  public string depth;
  public int order;
  public static int offsetorder = 999;

  public functionItem() {
  }

  public functionItem Parse(string pkey, string key, Hashtable table) {
    this.pkey = pkey;
    this.key = key;

    this.description = Convert.ToString(table["description"]);
    this.ename = Convert.ToString(table["ename"]);
    this.identify = Convert.ToString(table["identify"]);
    this.vertical_status = Convert.ToString(table["vertical_status"]);
    this.name = Convert.ToString(table["name"]);
    this.depth = Convert.ToString(table["depth"]);
    this.order = ExtensionMethods.GetHashtableValue(table,"order");
    return this;
  }
  public functionItem Init(string pkey, string key) {
    this.pkey = pkey;
    this.key = key;
    this.name = DataManager.Instance.getLanguageValue(key);
    return this;
  }
}
/// <summary>
/// 功能列表
/// </summary>
public class function {
  public string key;
  public string description;
  public string ename;
  public string name;
  public string identify;
  public string depth;
  public int order;
  public static int offsetorder = 999;

  /// <summary>
  /// GetSortOrderItem replaces this dictionary with one rebuilt in ascending order.
  /// </summary>
  public Dictionary<string, functionItem> items = new Dictionary<string, functionItem>();
  public Dictionary<int, string> order_keys = new Dictionary<int, string>();
  public List<int> orders = new List<int>();


  public function() {
  }
  public function Parse(string key, Hashtable table) {
    this.key = key;
    this.description = Convert.ToString(table["description"]);
    this.ename = Convert.ToString(table["ename"]);
    this.name = Convert.ToString(table["name"]);
    this.identify = Convert.ToString(table["identify"]);
    Hashtable t = table.GetHashtable("items");
    if (t != null) {
      foreach (DictionaryEntry item in t) {
        functionItem f = new functionItem().Parse(this.key, item.Key.ToString(), (Hashtable)item.Value);
        this.items.Add(item.Key.ToString(), f);
        //order
        int order = (f.order == 0 ? functionItem.offsetorder++ : f.order);
        this.order_keys.Add(order, f.key);
        this.orders.Add(order);
      }
    }

    this.depth = Convert.ToString(table["depth"]);
    this.order = ExtensionMethods.GetHashtableValue(table,"order");

    // Runs after every item has been added, so the reordering covers all of them.
    this.GetSortOrderItem();
    return this;
  }

  public void GetSortOrderItem() {
    List<functionItem> sortedItems = new List<functionItem>();
    this.orders.Sort();
    for (int i = 0; i < this.orders.Count; i++) {
      int order = this.orders[i];
      string key = this.order_keys[order];
      sortedItems.Add(this.items[key]);
    }

    // Rebuilds items in sorted order so enumerating the dictionary yields ascending order. Each
    // pass takes the item that the sorted order maps to, so an item whose order was zero (given a
    // counter value) is kept too.
    Dictionary<string, functionItem> _items = new Dictionary<string, functionItem>();
    // For each sorted order, this scans the remaining items for the matching key and moves that
    // item across. The removal from the old dictionary is followed at once by break, which leaves
    // the enumeration before the changed collection is read again.
    for (int i = 0; i < this.orders.Count; i++) {
      foreach (KeyValuePair<string, functionItem> k in this.items) {
        if (k.Key == this.order_keys[this.orders[i]]) {
          _items.Add(k.Key, k.Value);
          items.Remove(k.Key);
          break;
        }
      }
    }
    // Swaps in the rebuilt dictionary, whose entries were added in ascending order.
    items = _items;
  }
}

/// <summary>
/// 自定义类型
/// </summary>
public class custom {
  public string key;
  public string description;
  public string ename;
  public string identify;
  public string picsrc;
  public string name;
  public int order;
  /// <summary>
  /// Shared by every custom entry parsed in the process. productCategory.Parse uses it for entries
  /// whose order is 0.
  /// </summary>
  public static int offsetorder = 999;

  public custom() {
  }
  public custom Parse(string key, Hashtable table) {
    this.key = key;
    this.description = Convert.ToString(table["description"]);
    this.ename = Convert.ToString(table["ename"]);

    this.identify = Convert.ToString(table["identify"]);
    this.picsrc = Convert.ToString(table["picsrc"]);
    this.name = Convert.ToString(table["name"]);
    // Convert.ToInt32 returns 0 for a missing order, which productCategory.Parse replaces with the
    // next custom.offsetorder value. A non-numeric string throws FormatException.
    this.order = Convert.ToInt32(table["order"]);
    return this;
  }
}
/// <summary>
/// 产品分类配置信息
/// </summary>
public class ProductConfig {
  /// <summary>
  /// Same literal as the language key that lifeStyleItem.Init uses for an empty key.
  /// </summary>
  public const string ALL = "all";
}
