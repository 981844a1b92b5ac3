/*
 * Builds request parameters for server calls and routes the replies back to callers. Each request
 * method fills a Hashtable, calls PrepareParam with a command and subcommand, then calls SendAsyn
 * with a callback. Many first register a one-shot handler in OnReturn under the subcommand name.
 * When a reply arrives, HandleReceivedData raises the OnReturnErr event with ErrorCode and
 * switches on the subcommand; the matching method passes returnValue.val to the stored handler and
 * removes it. Some replies update shared state instead: val, or DataManager's slide_page_id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Paca.Url;
using UnityEngine;

/// <summary>
/// 与服务器的 接口数据类
/// </summary>
public class Interface:HttpInterface {  
    /// <summary>
    /// Holds the last reply value for camera-setting and getSection replies; each such reply
    /// overwrites it.
    /// </summary>
    public Hashtable val; 
    /// <summary>
    /// Pending reply handlers keyed by subcommand. Dictionary.Add throws ArgumentException on a
    /// duplicate key, so only one request per subcommand can be waiting at a time; handlers remove
    /// their entry after invoking it.
    /// </summary>
    public Dictionary<string, Action<object>> OnReturn = new Dictionary<string, Action<object>>();   
    //获取相机配置
    public void getCameraSettingHouseOptionbyid(Action<object> _callback, Signal signal)
    {
        Hashtable param = new Hashtable();
        param["id"] = signal.id;
        param["type"] = signal.type;
        param["uid"] = signal.uid;
        param["searchChild"] = signal.searchChild;
        param["searchStyle"] = signal.searchStyle;
        param["page"] = signal.page;
        param["add_type"] = signal.add_type;
        // Command and subcommand come from the signal; with Signal's defaults the reply reaches
        // the "getCameraSettingbyid" case, which only stores it in val because no OnReturn entry
        // is registered.
        PrepareParam(signal.cmd, signal.subsmd, param);
        SendAsyn(_callback);
    }

    /// <summary>
    /// 获取控制面板数据
    /// </summary>
    /// <param name="_callback"></param>
    /// <param name="_onReturn"></param>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <param name="user_id"></param>
    public void getSection(Action<object> _callback, Action<object> _onReturn, string id, string type, string user_id)
    {
        Hashtable param = new Hashtable();    
        param["id"] = id;
        param["type"] = type;
        param["user_id"] = user_id;
        PrepareParam("hickorycommon", "getSection", param);
        // Registered before sending so the entry exists when HandleReceivedData dispatches the
        // reply.
        OnReturn.Add("getSection", _onReturn);
        SendAsyn(_callback);
    }

    /// <summary>
    /// 获取分类
    /// </summary>
    /// <param name="_callback"></param>
    public void getproductcategory(Action<object> _callback, Action<object> _onReturn, string model)
    {
        Hashtable param = new Hashtable();
        param["module"] = model;
        PrepareParam("hickorycommon", "productcategory", param);
        OnReturn.Add("productcategory", _onReturn);
        SendAsyn(_callback);
    }
  
    /// <summary>
    /// 获取产品列表
    /// </summary>
    /// <param name="_callback"></param>
    public void getproductlist(Action<object> _callback, Action<object> _onReturn)
    {        
        Hashtable param = new Hashtable();        
        // All fields are read from shared panel and user state at call time, so that state must be
        // set before this is called.
        param["page"] = ProductPanelData.Instance.Page;
        param["limit"] = ProductPanelData.Instance.Limit;
        param["search"] = ProductPanelData.Instance.Search;
        param["user_id"] = DataManager.Instance.user_id;
        param["lifestyle"] = ProductCategoryManager.Instance.GetLifeStyleName(ProductPanelData.Instance.LifeStyle,false);
        param["obj_must"] = 1;
        param["module"] = ProductPanelData.Instance.ZHModule;
        // With no brand chosen the full brand set goes under "brands"; otherwise only the single
        // "brand" field is sent, never both.
        if (ProductPanelData.Instance.Brand==string.Empty)
        {
            param["brands"] = ProductPanelData.Instance.AllBrand;//品牌必传
        }
        else
        {
            param["brand"] =  ProductPanelData.Instance.Brand;
        }
        string cateName = ProductCategoryManager.Instance.GetFunctionName(ProductPanelData.Instance.Function,false);
        param["category"] = cateName;         
        PrepareParam("hickorycommon", "newproductlist", param);
        OnReturn.Add("newproductlist", _onReturn);        
        SendAsyn(_callback);        
    }

    /// <summary>
    /// 获取sku数据
    /// </summary>
    /// <param name="_callback"></param>
    public void getWebSkuInfo(Action<object> _callback, Action<object> _onReturn, string sku_id)
    {
        Hashtable param = new Hashtable();
        param["sku_id"] = sku_id;
        PrepareParam("hickorycommon", "getWebSkuInfo", param);
        OnReturn.Add("getWebSkuInfo", _onReturn);
        SendAsyn(_callback);
    }

    /// <summary>
    /// 获取spu数据
    /// </summary>
    /// <param name="_callback"></param>
    /// <param name="spu_id"></param>
    public void getWebSpuInfo(Action<object> _callback, string spu_id)
    {        
        Hashtable param = new Hashtable();
        param["spu_id"] = spu_id;
        PrepareParam("hickorycommon", "getWebSpuInfo", param);
        // No OnReturn entry is added and "getWebSpuInfo" has no case in HandleReceivedData, so no
        // handler in this class runs for this reply.
        SendAsyn(_callback);
    }
    /// <summary>
    /// 获取ar模型
    /// </summary>
    /// <param name="_callback"></param>
    /// <param name="spu_id"></param>
    public void getarobj(Action<object> _callback, Action<object> _onReturn, string spu_id, Hashtable order=null)
    {
        Hashtable param = new Hashtable();
        param["type"] = "spu";
        param["id"] = spu_id;
        // The key is set even when order is null.
        param["order"] = order;
        PrepareParam("hickorycommon", "getarobj", param);
        OnReturn.Add("getarobj", _onReturn);
        SendAsyn(_callback);
    }

    /// <summary>
    /// 添加幻灯片
    /// </summary>
    /// <param name="slide_page_id"></param>
    public void createSlidePage(Action<object> _callback, string slide_page_id,string cameraset_type, string id, string slide_name )
    {
        // Assembles the slide as nested Hashtables under data: page size, scene points, product
        // selection and transforms, and wall, floor and curtain options. It then sends them with
        // the scene's camera-setting type. OncreateSlidePage handles the reply and records the new
        // page id.
        Hashtable param = new Hashtable();
        param["slide_page_id"] = slide_page_id;        
        Hashtable data = new Hashtable();
        data["user_id"] = DataManager.Instance.user_id;
        // A null or empty name is replaced by a fixed default before sending.
        if(string.IsNullOrEmpty(slide_name))
        {
            slide_name = "未命名";
        }
        data["name"] = slide_name;
        data["description"] = string.Empty;
        Hashtable pagesetting = new Hashtable();        
        pagesetting["width"] = Screen.width;
        pagesetting["height"] = Screen.height;
        data["pagesetting"] = pagesetting;
        Hashtable house_page = new Hashtable();
        house_page["applicationType"] = "1";
        //关键点
        Hashtable hashtablePoints = new Hashtable();
        for(int i = 0; i < SceneDataController.Instance.pointers.Count; i++)
        {            
            // Points are keyed by their index as strings ("0", "1", ...) and scaled by 1000 before
            // conversion, so (1.2, 0, 3) is sent as (1200, 0, 3000).
            hashtablePoints["" + i] = CameraSettingData.Instace.ConvertVector3THashtable(SceneDataController.Instance.pointers[i]* 1000);
        }
        house_page["points"] = hashtablePoints;
        data["house_page"] = house_page;
        List<Hashtable> itemlist = new List<Hashtable>();
        Hashtable item = new Hashtable();
        item["type"] = cameraset_type;
        Hashtable dataA = new Hashtable();
        dataA["camersetting_id"] = id;
        Hashtable selectA=new Hashtable();
        // select maps each product's uid to a table keyed by the product's own type string, e.g.
        // an "spu" product gives {"spu": id, "brand_id": ..., "bomorder": ...}; a later product
        // with the same uid overwrites an earlier one.
        foreach (Transform objTform in ProductsController.Instance.products)
        {
            ProductItemData productItemData = objTform.GetComponent<ProductsInfo>().productItemData;
            Hashtable itemType = new Hashtable();
            itemType[productItemData.type] = productItemData.id;
            itemType["brand_id"] = productItemData.brand_id;
            // Only spu products carry bomorder, sent as an empty string when no order is set; the
            // second loop applies the same rule.
            if (productItemData.type == "spu")
            {
                if(productItemData.order != null)
                {
                    itemType["bomorder"] = productItemData.order;
                }
                else
                {
                    itemType["bomorder"] =string.Empty;
                }
                
            }                
            //uid
            selectA[productItemData.uid] = itemType;    
        }
        dataA["select"] = selectA;
        item["data"] = dataA;        
        // The single item's transform covers the full screen from the origin.
        Hashtable transform = new Hashtable();
        transform["x"] = 0;
        transform["y"] = 0;
        transform["z"] = 0;
        transform["w"] = Screen.width;
        transform["h"] = Screen.height;
        item["transform"] = transform;
        itemlist.Add(item);
        data["itemlist"] = itemlist;     
        data["entry_type"] = "mbox";
        Hashtable options = new Hashtable();
        Hashtable options2= new Hashtable();

        Hashtable options3 = new Hashtable();
        // A second pass over the same products records each one's converted position, rotation and
        // scale together with its identity, again keyed by uid.
        foreach (Transform objTform in ProductsController.Instance.products)
        {            
            ProductItemData productItemData = objTform.GetComponent<ProductsInfo>().productItemData;
            Hashtable itemType = new Hashtable();
            itemType["position"] = CameraSettingData.Instace.ConvertPositionL2R(objTform.position);
            itemType["rotation"] = CameraSettingData.Instace.ConvertRotaionL2R(objTform.rotation.eulerAngles);
            itemType["zoom"] = CameraSettingData.Instace.ConvertVector3THashtableZ(objTform.localScale);
            itemType["id"] = productItemData.id;
            itemType["name"] = productItemData.name;
            itemType["type"] = productItemData.type;
            itemType["brand_id"] = productItemData.brand_id;
            if (productItemData.type== "spu")
            {
                if (productItemData.order != null)
                {
                    itemType["bomorder"] = productItemData.order;
                }
                else
                {
                    itemType["bomorder"] = string.Empty;
                }
            }
            options3[productItemData.uid] = itemType;  
        }
        if (options2.Count > 0)
        {
            options["0"] = options2;
        }
        // Keys are added only for non-empty tables, so with no products options is sent empty.
        if (options3.Count > 0)
        {
            options["1"] = options3;
        }  
        data["options"] = options;
        //软包
        Hashtable house_option = new Hashtable();
        // Entries are copied so the request holds its own table rather than the shared dictionary.
        foreach (var item1 in DataManager.Instance.dic_Wall_Floor_Curtain)
        {
            house_option[item1.Key] = item1.Value;
        }
        data["house_option"] = house_option;
        param["data"] = data;
        //相机设置类型，关键点
        param["type"] = SceneDataController.Instance.cameraset_type;
        PrepareParam("bslidepage", "createSlidePage", param);
        SendAsyn(_callback);
    }
    /// <summary>
    /// 登录
    /// </summary>
    public void Login()
    {
        // Sends a login request built from fixed field values with an empty callback; "loginsign"
        // has no case in HandleReceivedData, so nothing here reacts to the reply apart from the
        // OnReturnErr event.
        Hashtable param = new Hashtable();
        param["username"] = "demo_user";
        param["password"] = "YOUR_PASSWORD";
        param["source"] = "3";
        param["storeListArr"] = "1";
        param["obtain"] = "2";
        param["platform"] = "ios";
        PrepareParam("bacount", "loginsign", param);
        SendAsyn((object obj) => {                   
        });
    }
    /// <summary>
    /// 保存效果图
    /// </summary>
    /// <param name="value"></param>
    /// <param name="_callback"></param>
    public void createDesignPhoto(Hashtable value, Action<object> _callback, Action<object> _onReturn)
    {
        // OnDesignFinsh runs at most once per assignment because it is invoked and cleared before
        // the save request is sent.
        if(DataManager.Instance.OnDesignFinsh != null)
        {
            DataManager.Instance.OnDesignFinsh();
            DataManager.Instance.OnDesignFinsh = null;
        }
        PrepareParam("bdesignphoto", "createDesignPhoto", value);
        OnReturn.Add("createDesignPhoto", _onReturn);
        SendAsyn(_callback);
    }

    /// <summary>
    /// 获取自己进度包
    /// </summary>
    /// <param name="user_id"></param>
    /// <param name="page"></param>
    /// <param name="limit"></param>
    /// <param name="_callback"></param>
    /// <param name="_onReturn"></param>
    public void getcustombyUserid(string user_id, int page, int limit, Action<object> _callback, Action<object> _onReturn)
    {
        Hashtable param = new Hashtable();
        param["user_id"] = user_id;
        param["page"] = page;
        param["limit"] = limit;
        param["search"] = string.Empty;
        PrepareParam("busercollection", "getcustombyUserid", param);
        OnReturn.Add("getcustombyUserid", _onReturn);
        SendAsyn(_callback);
    }

    /// <summary>
    /// 获取猜你喜欢
    /// </summary>
    /// <param name="sku_id"></param>
    /// <param name="is_first"></param>
    /// <param name="third_classify"></param>
    /// <param name="_callback"></param>
    /// <param name="_onReturn"></param>
    public void getRelatedGoodsRec( string sku_id,int is_first,string third_classify,Action<object> _callback, Action<object> _onReturn)
    {
        Hashtable param = new Hashtable();
        param["id"] = sku_id;
        param["type"] = "sku";
        param["is_first"] = is_first;
        param["third_classify"] = third_classify;
        PrepareParam("hickorycommon", "getRelatedGoodsRec", param);
        OnReturn.Add("getRelatedGoodsRec", _onReturn);
        SendAsyn(_callback);
    }

    /// <summary>
    /// 获取产品详情
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <param name="_callback"></param>
    /// <param name="_onReturn"></param>
    public void getProductDetail(string id,string type,Action<object> _callback, Action<object> _onReturn)
    {        
        Hashtable param = new Hashtable();
        param["detailId"] = id;
        param["detailType"] = type;
        PrepareParam("hickorycommon", "getProductDetail", param);
        OnReturn.Add("getProductDetail", _onReturn);
        SendAsyn(_callback);        
    }

    /// <summary>
    /// 发布方案
    /// </summary>
    /// <param name="value"></param>
    /// <param name="_callback"></param>
    /// <param name="_onReturn"></param>
    public void Addcamerasettingmax(Hashtable value ,Action<object> _callback, Action<object> _onReturn)
    {
        PrepareParam("bcamerasettingmax", "addcamerasettingmax", value);
        OnReturn.Add("addcamerasettingmax", _onReturn);
        SendAsyn(_callback);
    }

    /// <summary>
    /// 上报点击埋点
    /// </summary>
    /// <param name="value"></param>
    /// <param name="_callback"></param>
    public void RecordUserOperation(Hashtable value, Action<object> _callback)
    {        
        PrepareParam("ginkgo", "add", value);
        SendAsyn(_callback);
    }

    /// <summary>
    /// Runs for every reply. OnReturnErr is raised with ErrorCode before dispatch whatever the
    /// subcommand, and unmatched subcommands, including "", do nothing further.
    /// </summary>
    protected override void HandleReceivedData(string _cmd,string _subcmd, int _ret,object value_clone) {
        EventManager.Instance.TriggerEvent(EventKey.OnReturnErr, ErrorCode);
        //根据子命令 调用对应的接收数据处理函数       
        switch (_subcmd)
        {
            // Cases that call a handler index OnReturn directly, so each expects the entry its
            // request registered; only getSection and newproductlist check ContainsKey first.
            case "getCameraSettingbyid":
                OnInitData_CameraSetting();
                break;            
            case "productcategory":
                OnInitData_category();
                break;
            case "newproductlist":
                OnInitData_products(value_clone);
                break;
            case "getSection":
                OnInitData_getSection();
                break;
            case "getWebSkuInfo":
                OnInitData_Sku();
                break;
            case "getarobj":
                OnInitData_Spu();
                break;
            case "createSlidePage":
                OncreateSlidePage();
                break;
            case "getcustombyUserid":
                OngetcustombyUserid();
                break;
            case "getProductDetail":
                OnProductDetailInfo();
                break;
            case "getRelatedGoodsRec":
                OnRelatedGoodsRec();
                break;
            case "createDesignPhoto":
                OnReturn["createDesignPhoto"](returnValue.val);
                OnReturn["createDesignPhoto"] = null;
                // Removing the entry lets the next createDesignPhoto request Add it again.
                OnReturn.Remove("createDesignPhoto");
                break;
            case "":
                break;
            case "addcamerasettingmax":
                OnAddcamerasettingmax();
                break;
        }
    }

    private void OnInitData_CameraSetting()
    {
        // Replaces val with this reply's value; no handler is called.
        this.val = this.returnValue.val;
    }

    
    private void OnInitData_category()
    {
        OnReturn["productcategory"](returnValue.val);
        OnReturn["productcategory"] = null;
        OnReturn.Remove("productcategory");
        Debug.Log("----------ErrorCode---------" + ErrorCode);
    }

    private void OnInitData_getSection()
    {
        // Checked first, so a reply with no pending handler still updates val instead of throwing.
        if (OnReturn.ContainsKey("getSection"))
        {
            OnReturn["getSection"](returnValue.val);
            OnReturn["getSection"] = null;
            OnReturn.Remove("getSection");
        }        
        this.val = this.returnValue.val;
    }
   
    private void OnInitData_products(object obj)
    {
        // The raw reply must be a Hashtable or this cast throws InvalidCastException; the handler
        // is given returnValue.val, not this object.
        Hashtable value = (Hashtable)obj;
        
        if (OnReturn.ContainsKey("newproductlist"))
        {
            OnReturn["newproductlist"](returnValue.val);
            OnReturn["newproductlist"] = null;
            OnReturn.Remove("newproductlist");
        }        
    }

    private void OnInitData_Spu()
    {
        OnReturn["getarobj"](returnValue.val);
        OnReturn["getarobj"] = null;
        OnReturn.Remove("getarobj");
    }

    private void OnInitData_Sku()
    {
        OnReturn["getWebSkuInfo"](returnValue.val);
        OnReturn["getWebSkuInfo"] = null;
        OnReturn.Remove("getWebSkuInfo");
    }

    private void OngetcustombyUserid()
    {
        OnReturn["getcustombyUserid"](returnValue.val);
        OnReturn["getcustombyUserid"] = null;
        OnReturn.Remove("getcustombyUserid");
    }

    private void OncreateSlidePage()
    {
        // The page id is stored only for ErrorCode 200 and a reply containing "_id"; otherwise
        // slide_page_id keeps its previous value.
        if (ErrorCode == 200 && returnValue.val != null && returnValue.val.ContainsKey("_id"))
        {
            DataManager.Instance.slide_page_id = returnValue.val["_id"].ToString();
        }
    }

    private void OnProductDetailInfo()
    {
        OnReturn["getProductDetail"](returnValue.val);
        OnReturn["getProductDetail"] = null;
        OnReturn.Remove("getProductDetail");
    }

    private void OnRelatedGoodsRec()
    {
        OnReturn["getRelatedGoodsRec"](returnValue.val);
        OnReturn["getRelatedGoodsRec"] = null;
        OnReturn.Remove("getRelatedGoodsRec");
    }

    private void OnAddcamerasettingmax()
    {
        OnReturn["addcamerasettingmax"](returnValue.val);
        OnReturn["addcamerasettingmax"] = null;
        OnReturn.Remove("addcamerasettingmax");
    }
}
