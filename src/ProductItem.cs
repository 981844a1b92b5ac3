/*
 * Backs one product tile in a Unity list. ProductItemData holds a product's fields, sizes, order
 * pairs and model file list, and ProductItem fills that data from a server Hashtable, loads the
 * thumbnail and brand logo, and handles taps. When isDownModel is set, a tap first asks
 * ResourceTool for product info. DownFile then collects the distinct image and OBJ archive names,
 * and IDown fetches them one at a time, reporting progress and recording in ResourceManager which
 * product uses each OBJ file. After a download, the product's use count and time are stored, and
 * SetStatus uses ResourceManager.CheckProduct to decide whether the AR button shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Paca.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
[System.Serializable]
public partial class ProductItemData
{
    /// <summary>
    /// Size is filled by ProductItem.InitData from either model_data or modelx/y/z, and Sizetype
    /// records which source was used.
    /// </summary>
    public Vector3 model_Position, model_angle, model_scale, Size;
    public bool isontables = false;
    public long uid;
    public int sourceIndex = 1;
    public string imageSrc = string.Empty;
    public string third_classify, classify, type, name = string.Empty;
    public string id;
    public string brand_id = string.Empty;
    public string brand_log = string.Empty;
    [Range(0, 100)] public int curBrightness = 10;
    public float curbrightnessScale = 1;
    public ProductItemDataType ProductItemDataType;
    public int Brightness = 29;
    public int Scale = 100;
    public int Length = 100;
    public int Width = 100;
    public int Heigth = 100;
    public string Category = string.Empty;
    /// <summary>
    /// Holds the value already shifted by the productsType setter. Clone copies this field
    /// directly, so the copy is not shifted a second time.
    /// </summary>
    [SerializeField] public int _productsType;

    public int productsType
    {
        get
        {
           return _productsType;
        }
        // Values other than zero are stored one lower, so an anchor of 3 reads back as 2. Both 0
        // and 1 read back as 0.
        set
        {
            if (value == 0)
                _productsType = value;
            else
                _productsType = value - 1;
        }
    }
    public int High;
    public SizeType Sizetype;

    /// <summary>
    /// Builds a copy with a fresh uid from the current time. Only the listed fields are copied, so
    /// curBrightness, curbrightnessScale, Brightness, Scale, Length, Width, Heigth and Category
    /// keep their defaults. OBJFILES, Dorder and Horder are assigned by reference, so the copy
    /// shares those lists and that table with the source. Horder is set directly rather than
    /// through order, so Dorder is not rebuilt.
    /// </summary>
    public ProductItemData Clone()
    {
        return new ProductItemData()
        {
            brand_id = brand_id,
            brand_log = brand_log,
            classify = classify,
            Dorder = Dorder,
            Horder = Horder,
            id = id,
            imageSrc = imageSrc,
            model_angle = model_angle,
            model_Position = model_Position,
            model_scale = model_scale,
            name = name,
            OBJFILES = OBJFILES,
            ProductItemDataType = ProductItemDataType,
            Size = Size,
            sourceIndex = sourceIndex,
            third_classify = third_classify,
            type = type,
            uid = PacaUtils.ConvertDateTimeInt(System.DateTime.Now),
            _productsType = _productsType,
            High = High,
            isontables = isontables,
            Sizetype = Sizetype,
        };
    }
    /// <summary>
    /// True when id is null or empty, as in a fresh ProductItemData before InitData sets id.
    /// </summary>
    public bool IsNull
    {
        get
        {
            return string.IsNullOrEmpty(id);
        }
    }
    public List<OBJFILE> OBJFILES = new List<OBJFILE>();
    /// <summary>
    /// Unity's serializer does not store a Hashtable, so this list holds Horder's contents as
    /// string pairs. Only the order setter refills it.
    /// </summary>
    [SerializeField] public List<MDictionary> Dorder = new List<MDictionary>();
    public Hashtable Horder;
    public Hashtable order
    {
        get
        {
            return Horder;
        }
        set
        {
            // Replaces the table and rebuilds Dorder from scratch, so assigning null leaves Dorder
            // empty. Each key is cast to string, and each value is stored through ToString.
            Horder = value;
            Dorder.Clear();
            if (Horder != null)
            {
                foreach (string key in Horder.Keys)
                {
                    Dorder.Add(new MDictionary(key, Horder[key].ToString()));
                }

            }
        }
    }

    /// <summary>
    /// Fetches product info into this object first, then downloads its files with no progress
    /// callback. OnFinish runs after the last file.
    /// </summary>
    public void Init(Action OnFinish)
    {
        ResourceTool.Create("AR_GetProductInfo").GetProductInfo(this, () => DownFile(null, OnFinish));

    }
    /// <summary>
    /// Collects each distinct picfile (mapped to true, an image archive) and objfile (mapped to
    /// false, an OBJ archive) across OBJFILES. A name already added keeps its first kind, so a name
    /// that appears as both is fetched once, as whichever came first. OnFinish may be null, because
    /// the wrapper lambda checks it.
    /// </summary>
    public  void DownFile(OneResourceFinish OneResourceFinish, Action OnFinish)
    {
        Dictionary<string, bool> TempLoadFile = new Dictionary<string, bool>();
        foreach (var one in OBJFILES)
        {
            if (!(string.IsNullOrEmpty(one.ValidData.picfile)) && !(TempLoadFile.ContainsKey(one.ValidData.picfile)))
            {
                TempLoadFile.Add(one.ValidData.picfile, true);
            }
            if (!(string.IsNullOrEmpty(one.ValidData.objfile)) && !(TempLoadFile.ContainsKey(one.ValidData.objfile)))
            {
                TempLoadFile.Add(one.ValidData.objfile, false);
            }
        }
        // ProductItemData is not a MonoBehaviour, so the coroutine runs through MStartCoroutine.
        new MStartCoroutine(IDown(TempLoadFile, OneResourceFinish, () =>
         {
             if(OnFinish!=null)
             OnFinish();
         }), true);
    }


    /// <summary>
    /// Downloads entries one after another. Each request clears oneover, and the loop yields a
    /// frame at a time until that request's callback sets it again. With three files, the progress
    /// callback gets (1,3), (2,3), (3,3). An empty dictionary reaches OnFinish without yielding,
    /// and a request whose callback never runs keeps the coroutine waiting.
    /// </summary>
    private IEnumerator IDown(Dictionary<string, bool> TempLoadFile, OneResourceFinish OneResourceFinish, Action OnFinish)
    {
        int num = 0;
        bool oneover = true;
        foreach (var item in TempLoadFile)
        {
            oneover = false;
            // true marks an image archive and false an OBJ archive, as set in DownFile.
            var rtype = item.Value ? ResourceType.ImageZip : ResourceType.OBJZip;
            // The ResourceTool name combines the product type and the file name.
            ResourceTool.Create(type + "_" + item.Key).GetResource(item.Key, rtype, (file) =>
            {
                num++;
                // Only OBJ archives are recorded in ResourceManager. An unseen name gets a new
                // file model carrying this product's id; a known one is updated with the id.
                if (rtype == ResourceType.OBJZip)
                {
                    var dbFileData = ResourceManager.Instance.GetFileModelByName(item.Key);
                    if (dbFileData == null)
                    {
                        dbFileData = new DBFile();
                        dbFileData.Name = item.Key;
                        dbFileData.ProductName = dbFileData.ProductName.AddUnique(id);
                        ResourceManager.Instance.AddFileModel(dbFileData);
                    }
                    else
                    {
                        dbFileData.ProductName.AddUnique(id);
                        ResourceManager.Instance.UpdateFileModel(dbFileData);
                    }
                }
                if (OneResourceFinish != null)
                    OneResourceFinish(num, TempLoadFile.Count);
                // Releases the wait loop below. If the callback ran synchronously inside
                // GetResource, the loop is skipped.
                oneover = true;
            });
            while (!oneover)
            {
                yield return null;
            }
        }
        if(OnFinish!=null)
        OnFinish();
    }


}


/// <summary>
/// A serializable string key/value pair. ProductItemData.order fills a list of these from its
/// Hashtable.
/// </summary>
[System.Serializable]
public class MDictionary
{
    public string key, value;

    public MDictionary(string key, string value)
    {
        this.key = key;
        this.value = value;
    }
}

/// <summary>
/// UI tile for one product: shows name, thumbnail and brand logo. On tap it either hands itself to
/// onclick or first downloads the product's files.
/// </summary>
public class ProductItem : MonoBehaviour
{
    /// <summary>
    /// When set, a tap reaches onclick only after the product's files have been fetched through
    /// OnClick.
    /// </summary>
    public bool isDownModel;
    public DownLoadTip DownTip;
    public Button Button_AR;
    public GameObject Custom;
    public RawImage image;
    public Text tname;
    public RawImage logo;
    public ProductItemData productItemData = new ProductItemData();
    public Button button;
    /// <summary>
    /// zhanwei is turned on before loading and turned off only after a thumbnail texture arrives.
    /// </summary>
    public GameObject zhanwei;
    public bool ResourceLoadFinish;
    /// <summary>
    /// Raw Hashtable last given to InitData or InitData_RelatedGoods.
    /// </summary>
    public object data;
    /// <summary>
    /// Width and height passed to each image request in InitResource.
    /// </summary>
    public Vector2 _size;
    /// <summary>
    /// A brand_id equal to this shows feiMaiPin.
    /// </summary>
    private string feiMaiPinTag = "MagicBox";

    /// <summary>
    /// Wires the tile's own Button to OnClick, so the GameObject needs a Button component.
    /// </summary>
    void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
        SetStatus();
    }

    /// <summary>
    /// A tile counts as loaded only when isDownModel is set and CheckProduct finds the id. In that
    /// branch DownTip and Button_AR must be assigned, while the other branch checks them first.
    /// </summary>
    void SetStatus()
    {
        if (isDownModel && ResourceManager.Instance.CheckProduct(productItemData.id))
        {
            ResourceLoadFinish = true;
            DownTip.gameObject.SetActive(false);
            Button_AR.gameObject.SetActive(true);
        }
        else
        {
            ResourceLoadFinish = false;
            if (DownTip)
            {
                DownTip.gameObject.SetActive(false);
            }
            if (Button_AR)
            {
                Button_AR.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Receives the tile after a tap, once any required download is done.
    /// </summary>
    public Action<ProductItem> onclick;
    public GameObject feiMaiPin;

    /// <summary>
    /// Fills productItemData from a server Hashtable and starts loading images. type, brand_id and
    /// _id.$id must be present, since ToString is called on them; third_classify, classify and name
    /// fall back to empty. onFinish gets true when filesrc exists and loading was started, false
    /// otherwise.
    /// </summary>
    public void InitData(object obj, Action<bool> onFinish, Vector2 zip_size)
    {
        data = obj;
        image.texture = null;
        zhanwei.SetActive(true);
        productItemData.uid = PacaUtils.ConvertDateTimeInt(DateTime.Now);
        productItemData.type = ((Hashtable)data)["type"].ToString();
        productItemData.third_classify = ((Hashtable)data)["third_classify"] == null ? string.Empty : ((Hashtable)data)["third_classify"].ToString();
        productItemData.classify = ((Hashtable)data)["classify"] == null ? string.Empty : ((Hashtable)data)["classify"].ToString();
        productItemData.id = ((Hashtable)data).GetHashtable("_id")["$id"].ToString();
        productItemData.brand_id = ((Hashtable)data)["brand_id"].ToString();
        productItemData.name = ((Hashtable)data)["name"] == null ? string.Empty : ((Hashtable)data)["name"].ToString();
        productItemData.brand_log = ((Hashtable)data).GetHashtableStringValue("brand_log");

        // move_status must be a bool when present, because it is unboxed directly.
        if (((Hashtable)data).ContainsKey("move_status") && (bool)((Hashtable)data)["move_status"])
        {
            productItemData.isontables = true;
        }
        else
        {
            productItemData.isontables = false;
        }

        feiMaiPin.SetActive(productItemData.brand_id == feiMaiPinTag);
        tname.text = productItemData.name;
        _size = zip_size;
        // anchor goes through the productsType setter, so anchor "4" is stored as 3, and a missing
        // or empty anchor becomes 0.
        if (((Hashtable)data)["anchor"] == null)
        {
            productItemData.productsType = 0;
        }
        else
        {
            var anchor = ((Hashtable)data)["anchor"].ToString();
            productItemData.productsType = anchor == string.Empty ? 0 : Convert.ToInt32(anchor);
        }

        // A tile used again starts without the previous product's size.
        productItemData.Size = Vector3.zero;
        productItemData.Sizetype = default(SizeType);
        // modelx/y/z are read only when model_data is missing or gave all zeros. For example,
        // model_size values of 0 and modelx/y/z of 10, 20, 30 give Size (10,20,30) with
        // SizeType.Box. If model_data sizes are all zero and modelx is absent, Sizetype stays
        // Specification with a zero Size.
        if (((Hashtable)data).ContainsKey("info") && ((Hashtable)data)["info"] != null)
        {
            if (((Hashtable)data).GetHashtable("info").ContainsKey("model_data") && (((Hashtable)data).GetHashtable("info")["model_data"] != null))
            {
                var model_data = ((Hashtable)data).GetHashtable("info").GetHashtable("model_data");
                productItemData.Size.x = Convert.ToSingle(model_data["model_size-x"].ToString());
                productItemData.Size.y = Convert.ToSingle(model_data["model_size-y"].ToString());
                productItemData.Size.z = Convert.ToSingle(model_data["model_size-z"].ToString());
                productItemData.Sizetype = SizeType.Specification;
            }
            if (productItemData.Size == Vector3.zero)
            {
                if ((((Hashtable)data).GetHashtable("info").ContainsKey("modelx")))
                {
                    productItemData.Size.x = Convert.ToSingle(((Hashtable)data).GetHashtable("info")["modelx"].ToString());
                    productItemData.Size.y = Convert.ToSingle(((Hashtable)data).GetHashtable("info")["modely"].ToString());
                    productItemData.Size.z = Convert.ToSingle(((Hashtable)data).GetHashtable("info")["modelz"].ToString());
                    productItemData.Sizetype = SizeType.Box;
                }
            }
        }
        // Only a tile with filesrc loads images. Without it, the placeholder stays on and the
        // thumbnail is cleared.
        if (((Hashtable)data).ContainsKey("filesrc") && ((Hashtable)data)["filesrc"] != null)
        {
            productItemData.imageSrc = ((Hashtable)data)["filesrc"].ToString();
            // Recomputes productsType from the raw anchor through the setter again, so the stored
            // value equals the earlier one rather than being shifted twice.
            productItemData.productsType = !((Hashtable)data).ContainsKey("anchor") ? 0 : ((Hashtable)data)["anchor"] == null || ((Hashtable)data)["anchor"].ToString() == string.Empty ? 0 : int.Parse(((Hashtable)data)["anchor"].ToString());
            InitResource();
            if (onFinish != null)
            {
                onFinish(true);
            }
        }
        else
        {
            zhanwei.SetActive(true);
            image.texture = null;
            if (onFinish != null)
            {
                onFinish(false);
            }
        }
        // Custom is shown only for spu products.
        if (Custom != null)
        {
            if (productItemData.type == "spu")
            {
                Custom.SetActive(true);
            }
            else
            {
                Custom.SetActive(false);
            }
        }

        // Runs last so the download tip and AR button match the newly set id.
        SetStatus();
    }
    #region 相关商品
    /// <summary>
    /// Variant for related-goods tiles. It hides the image object instead of clearing its texture,
    /// and leaves brand_log, isontables, Sizetype, feiMaiPin and Custom as they were.
    /// third_classify and classify must be present here. Size changes only when model_data gives a
    /// non-zero vector; otherwise the previous Size stays.
    /// </summary>
    public void InitData_RelatedGoods(object obj, Action<bool> onFinish, Vector2 zip_size)
    {
        this.data = obj;
        this.image.gameObject.SetActive(false);
        zhanwei.SetActive(true);
        productItemData.uid = PacaUtils.ConvertDateTimeInt(DateTime.Now);
        productItemData.type = ((Hashtable)this.data)["type"].ToString();

        productItemData.third_classify = ((Hashtable)this.data)["third_classify"].ToString();
        productItemData.classify = ((Hashtable)this.data)["classify"].ToString();
        productItemData.id = ((Hashtable)this.data).GetHashtable("_id")["$id"].ToString();
        productItemData.brand_id = ((Hashtable)this.data)["brand_id"].ToString();

        productItemData.name = ((Hashtable)this.data)["name"] == null ? string.Empty : ((Hashtable)this.data)["name"].ToString();
        if (((Hashtable)this.data).GetHashtable("info").ContainsKey("model_data") && ((Hashtable)this.data).GetHashtable("info")["model_data"] != null)
        {
            var model_data = ((Hashtable)this.data).GetHashtable("info").GetHashtable("model_data");
            Vector3 v;
            v = new Vector3();
            v.x = Convert.ToSingle(model_data["model_size-x"].ToString());
            v.y = Convert.ToSingle(model_data["model_size-y"].ToString());
            v.z = Convert.ToSingle(model_data["model_size-z"].ToString());
            if (v != Vector3.zero)
            {
                productItemData.Size = v;
            }
        }



        _size = zip_size;

        if (((Hashtable)this.data).ContainsKey("filesrc") && ((Hashtable)this.data)["filesrc"] != null)
        {
            productItemData.imageSrc = ((Hashtable)this.data)["filesrc"].ToString();
            productItemData.productsType = !((Hashtable)this.data).ContainsKey("anchor") ? 0 : ((Hashtable)this.data)["anchor"] == null || ((Hashtable)this.data)["anchor"].ToString() == string.Empty ? 0 : int.Parse(((Hashtable)this.data)["anchor"].ToString());
            InitResource();
            if (onFinish != null)
            {
                onFinish(true);
            }
        }
        else
        {
            zhanwei.SetActive(true);
            this.image.gameObject.SetActive(false);
            if (onFinish != null)
            {
                onFinish(false);
            }
        }
        SetStatus();
    }
    #endregion
    /// <summary>
    /// Requests the thumbnail and brand logo at the _size dimensions. The thumbnail callback shows
    /// the texture at native size and hides zhanwei, or keeps zhanwei on if no texture came back.
    /// With no imageSrc, only zhanwei shows.
    /// </summary>
    public void InitResource()
    {
        if (tname)
        {
            tname.SetText(productItemData.name);
        }
        if (!string.IsNullOrEmpty(productItemData.imageSrc))
        {
            ResourceTool.Create("imagezip_" + productItemData.imageSrc).GetResource(productItemData.imageSrc, ResourceType.ImageZip, @file =>
            {
                Texture2D new_tex = ResourceManager.Instance.MTextures[file];
                if (new_tex != null)
                {
                    image.gameObject.SetActive(true);
                    image.texture = new_tex;
                    image.SetNativeSize();
                    zhanwei.SetActive(false);
                }
                else
                {
                    zhanwei.SetActive(true);
                }
            }, (int)_size.x, (int)_size.y);
        }
        else
        {
            zhanwei.SetActive(true);
        }
        if (!string.IsNullOrEmpty(productItemData.brand_log))
        {
            ResourceTool.Create("imagezip_" + productItemData.brand_log).GetResource(productItemData.brand_log, ResourceType.ImageZip, @file =>
            {
                Texture2D new_tex = ResourceManager.Instance.MTextures[file];
                if (new_tex != null)
                {
                    logo.gameObject.SetActive(true);
                    logo.texture = new_tex;
                    // Keeps the logo's current height and sets its width from the texture's aspect
                    // ratio: a 200x100 logo in a 40-high rect becomes 80 wide.
                    float aspect = (float)new_tex.width / new_tex.height;
                    logo.GetComponent<RectTransform>().sizeDelta = new Vector2(aspect * logo.GetComponent<RectTransform>().sizeDelta.y, logo.GetComponent<RectTransform>().sizeDelta.y);
                }
            }, (int)_size.x, (int)_size.y);
        }
    }
    /// <summary>
    /// Three cases. A download tile not yet loaded fetches info and files, shows progress on
    /// DownTip, records use, then calls SetStatus but not onclick, so the first tap only downloads.
    /// A loaded download tile fetches info and files again, records use, then calls onclick. Any
    /// other tile calls onclick directly.
    /// </summary>
    private void OnClick()
    {
        if (isDownModel && !ResourceLoadFinish)
        {
            DownTip.gameObject.SetActive(true);
            ResourceTool.Create("getinfo_" + productItemData.id).GetProductInfo(productItemData, () =>
            {
                productItemData.DownFile((num, max) =>
                {
                    // Progress is reported only per finished file, so max is at least 1. For
                    // example, 2 of 4 files shows 0.5.
                    DownTip.SetValue(num * 1f / max);
                }, () =>
                {
                    // Records usage: a new product starts with UseCount 1, and an existing one is
                    // incremented. UseTime is set to the current time from ConvertDateTimeInt.
                    var pro = ResourceManager.Instance.GetProductByName(productItemData.id);
                    if (pro == null)
                    {
                        pro = new DBProduct();
                        pro.Name = productItemData.id;
                        pro.UseCount = 1;
                        pro.UseTime = PacaUtils.ConvertDateTimeInt(DateTime.Now);
                        ResourceManager.Instance.AddProduct(pro);
                    }
                    else
                    {
                        pro.UseCount++;
                        pro.UseTime = PacaUtils.ConvertDateTimeInt(DateTime.Now);
                        ResourceManager.Instance.UpdateProduct(pro);
                    }
                    // SetStatus then recomputes the flag from CheckProduct, so it stays true only
                    // if ResourceManager now holds the product.
                    ResourceLoadFinish = true;
                    SetStatus();
                });
            });
        }
        else if (isDownModel && ResourceLoadFinish)
        {
            ResourceTool.Create("getinfo_" + productItemData.id).GetProductInfo(productItemData, () =>
            {
                productItemData.DownFile((num, max) => { DownTip.SetValue(num * 1f / max); }, () =>
                {
                    var pro = ResourceManager.Instance.GetProductByName(productItemData.id);
                    if (pro == null)
                    {
                        pro = new DBProduct();
                        pro.Name = productItemData.id;
                        pro.UseCount = 1;
                        pro.UseTime = PacaUtils.ConvertDateTimeInt(DateTime.Now);
                        ResourceManager.Instance.AddProduct(pro);
                    }
                    else
                    {
                        pro.UseCount++;
                        pro.UseTime = PacaUtils.ConvertDateTimeInt(DateTime.Now);
                        ResourceManager.Instance.UpdateProduct(pro);
                    }
                    // onclick receives the tile only after the repeated fetch and the use record
                    // finish.
                    if (onclick != null)
                    {
                        onclick(this);
                    }

                });
            });
        }

        else
        {
            if (onclick != null)
            {
                onclick(this);
            }
        }
    }
}
