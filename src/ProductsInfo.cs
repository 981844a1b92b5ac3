/*
 * Fills one product's info panel from a product-detail response. Start creates the Interface and
 * subscribes InitData to _callback. GetInfo then either repaints the cached strings and sprites,
 * or requests the detail through NetInterface with that callback. InitData receives the Hashtable,
 * builds the label strings with localized prefixes, starts the image download coroutines, and sets
 * the logo and brand marker visibility. The component also removes its transform from
 * ProductsController's product list on destroy, and adjusts the stacking height on trigger
 * contact.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ProductsInfo : MonoBehaviour
{
    /// <summary>
    /// 从数据库请求得到的数据集
    /// </summary>
    public Hashtable val; 
    /// <summary>
    /// 标记是否是错误的模型
    /// </summary>
    public bool badModel;
    /// <summary>
    /// 产品图片image
    /// </summary>
    public Image image_Product;
    /// <summary>
    /// 品牌logo图标image
    /// </summary>
    public Image image_Logo;
    /// <summary>
    /// 标记品牌飞迈品
    /// </summary>
    public Image image_Feimaipin;
    /// <summary>
    /// 产品Name
    /// </summary>
    public Text name;
    /// <summary>
    /// 产品编号
    /// </summary>
    public Text productNum;
    /// <summary>
    /// 产品价格
    /// </summary>
    public Text productPrice;
    /// <summary>
    /// 产品规格
    /// </summary>
    public Text productSize;
    /// <summary>
    /// 产品周期
    /// </summary>
    public Text howLong;
    /// <summary>
    /// 产品图片sprite
    /// </summary>
    private Sprite sprite_Product;
    /// <summary>
    /// logo图片sprite
    /// </summary>
    private Sprite sprite_Logo;
    /// <summary>
    /// 产品名称
    /// </summary>
    private string text_Name;
    /// <summary>
    /// 产品编号
    /// </summary>
    private string text_productNum;
    /// <summary>
    /// 产品价格
    /// </summary>
    private string text_productPrice;
    /// <summary>
    /// 产品规格
    /// </summary>
    private string text_productSize;
    /// <summary>
    /// 产品周期
    /// </summary>
    private string text_howLong;
    /// <summary>
    /// 产品Itemdata
    /// </summary>
    public ProductItemData productItemData;
    /// <summary>
    /// 回调方法
    /// </summary>
    Action<object> _callback;
    /// <summary>
    /// 接口
    /// </summary>
    Interface NetInterface;
    /// <summary>
    /// 打个标记可以停止协程
    /// </summary>
    public IEnumerator i_GetProductImage = null;
    public IEnumerator i_GetLogoImage = null;
    // Use this for initialization
    void Start()
    {
        NetInterface = new Interface();
        _callback += InitData;
    }

    void InitData(object obj)
    {
        // The response is used as a Hashtable keyed by field name; any key may be absent, which
        // reads as null.
        val = (Hashtable)obj;
        string price = (string)val["price"];
        string priceText;
        // A missing price leaves only the separator after the price label.
        if (price==null)
        {
            priceText = ":";
        }
        else
        {
            // The price is parsed as a float and truncated toward zero, e.g. "12.5" becomes
            // "：¥12".
            priceText = "：¥" + (int)float.Parse((string)val["price"]);
        }
        text_Name = productItemData.name;
        text_productNum = DataManager.Instance.getLanguageValue("productCode")+"：" + (string)val["platform_number"];
        text_productPrice = DataManager.Instance.getLanguageValue("productPrice") + priceText;
        // Convert.ToString turns a missing key into an empty string, so any one missing or empty
        // dimension drops all three and leaves only the label.
        if (String.IsNullOrEmpty(Convert.ToString(val["size-x"])) || String.IsNullOrEmpty(Convert.ToString(val["size-y"])) || String.IsNullOrEmpty(Convert.ToString(val["size-z"])))
        {
            text_productSize = DataManager.Instance.getLanguageValue("specifications")+"：";
        }
        else
        {
            // Each dimension keeps only the part before the first '.', e.g. "120.5", "60", "75.0"
            // gives "120*60*75".
            text_productSize = DataManager.Instance.getLanguageValue("specifications") + "：" + Convert.ToString(val["size-x"]).Split('.')[0] + "*" + Convert.ToString(val["size-y"]).Split('.')[0] + "*" + Convert.ToString(val["size-z"]).Split('.')[0];
        }

        text_howLong = DataManager.Instance.getLanguageValue("ordercycle") + "：" + (string.IsNullOrEmpty(Convert.ToString(val["purchasing_cycle"]))?string.Empty: Convert.ToString(val["purchasing_cycle"]));

        // A missing image path becomes empty, and then no download is started for it.
        string path = val["filesrc"] == null ? string.Empty : val["filesrc"].ToString();

        string logoPath = val["logo"] == null ? string.Empty : val["logo"].ToString();
        if (!path.Equals(string.Empty))
        {
            // The enumerator is kept in a public field so it can later be passed to StopCoroutine.
            i_GetProductImage = GetProductImage(path);
            StartCoroutine(i_GetProductImage);
        }
        if (!logoPath.Equals(string.Empty))
        {
            // The logo object is shown before its sprite arrives, and it is hidden outright when
            // the response has no logo path.
            image_Logo.gameObject.SetActive(true);
            i_GetLogoImage = GetLogoImage(logoPath);
            StartCoroutine(i_GetLogoImage);
        }
        else
        {
            image_Logo.gameObject.SetActive(false);
        }
        // The brand marker image is shown only when brand_id is exactly "MagicBox".
        if (productItemData.brand_id.Equals("MagicBox"))
        {
            image_Feimaipin.gameObject.SetActive(true);
        }
        else
        {
            image_Feimaipin.gameObject.SetActive(false);
        }

        name.text = text_Name;
        productNum.text = text_productNum;
        productPrice.text = text_productPrice;
        productSize.text = text_productSize;
        howLong.text = text_howLong;
    }
    /// <summary>
    /// Builds the URL with DataManager.GetTheHttp for a 766×550 size and polls once per frame until
    /// the request finishes. It then wraps the whole texture in a center-pivot sprite, caches it
    /// for GetInfo, and shows it.
    /// </summary>
    IEnumerator GetProductImage(string path)
    {
        string url = DataManager.Instance.GetTheHttp(path, new Vector2(766, 550));
        WWW www = new WWW(url);
        while (!www.isDone)
            yield return null;
        // The texture is read before Dispose, so the sprite is built from the downloaded data.
        sprite_Product = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        www.Dispose();
        image_Product.sprite = sprite_Product;
    }
    /// <summary>
    /// Same flow as GetProductImage, but with a 225×80 size and the cached logo sprite.
    /// </summary>
    IEnumerator GetLogoImage(string path)
    {
        string url = DataManager.Instance.GetTheHttp(path, new Vector2(225, 80));
        WWW www = new WWW(url);
        while (!www.isDone)
            yield return null;
        sprite_Logo = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        www.Dispose();
        image_Logo.sprite = sprite_Logo;
    }
    /// <summary>
    /// The cache is used only when both sprites have been loaded. A product whose response has no
    /// logo path never sets sprite_Logo, so each call for it goes back to the network.
    /// </summary>
    public void GetInfo()
    {
        if (sprite_Product != null && sprite_Logo != null)
        {
            image_Product.sprite = sprite_Product;
            image_Logo.sprite = sprite_Logo;
            name.text = text_Name;
            productNum.text = text_productNum;
            productPrice.text = text_productPrice;
            productSize.text = text_productSize;
            howLong.text = text_howLong;
            if (productItemData.brand_id.Equals("MagicBox"))
            {
                image_Feimaipin.gameObject.SetActive(true);
            }
            else
            {
                image_Feimaipin.gameObject.SetActive(false);
            }
        }
        else
        {
            // Relies on Start having created NetInterface and subscribed InitData. The answer
            // arrives later through _callback, not during this call.
            NetInterface.getProductDetail(productItemData.id, productItemData.type, null, _callback);
        }

    }
    /// <summary>
    /// Keeps ProductsController's product list from holding a destroyed transform.
    /// </summary>
    void OnDestroy()
    {
        ProductsController.Instance.products.Remove(transform);
    }
    //碰撞期间记录碰撞物体的高度和当前模型的高度，解决家具堆到一起不能开台面的问题。
    private void OnTriggerEnter(Collider other)
    {
        // Acts only for items placed on tables, only when touching a furniture item (productsType
        // 0), and only while the height slider exists and this is the current product.
        if (productItemData.isontables)
        {
            ProductsInfo info = other.gameObject.GetComponent<ProductsInfo>();
            if (info && info.productItemData.productsType == 0)//0代表家居
            {
                Debug.Log("-----------------------gaibiangaodu---------------------------------");
                if (ProductsController.Instance.highControllerSlider && ProductsController.Instance.CurrentProduct == transform)
                {
                    // The new height is the other item's height plus its collider height times its
                    // scale, truncated. For example, High 70, size.y 50 and Scale 1.2 gives 70 +
                    // 60 = 130, which is then pushed to the slider.
                    productItemData.High = info.productItemData.High + (int)(other.GetComponent<BoxCollider>().size.y * info.productItemData.Scale);
                    ProductsController.Instance.highControllerSlider.SetSliderValue(productItemData.High);
                }
            }
        }
    }
}
