/*
 * Shows a page of goods related to one SKU; the panel is created from a prefab through Show. Start
 * wires the replace button and issues the first request. Each request clears the listed items and
 * shows Loading; when the reply arrives, one Item_AR or Item_Normal clone is made per entry inside
 * Item_Normal's parent. The replace button steps is_first through pages 1 to pagetotal and
 * reloads, and clicking an item raises OnRelatedGoodstItemSelect through EventManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RelatedGoods : MonoBehaviour
{
    private List<GameObject> items = new List<GameObject>();
    /// <summary>
    /// Request counter. Each InitListItem takes the next number, so a late answer to an older
    /// request can be recognised and dropped.
    /// </summary>
    private int requests;
    public Button ButtoReplace;

    public GameObject Item_Normal;
    public GameObject Item_AR;

    public GameObject Loading;

    public  GameObject Empty;

    public Button scrollUp;

    public string sku_id;

    public int is_first;

    public int pagetotal;

    public string third_classify;

    private static Action<bool> arj;

    /// <summary>
    /// Sets sku_id and third_classify right after instantiation. Start runs after this returns, so
    /// the first request already uses these values.
    /// </summary>
    public static RelatedGoods Show(Transform parent,string _sku_id,string _third_classify)
    {
        RelatedGoods relatedGoods = GameObject.Instantiate(Resources.Load<RelatedGoods>("Prefabs/RelatedGoods"));
        relatedGoods.transform.SetParent(parent,false);
        relatedGoods.sku_id = _sku_id;
        relatedGoods.third_classify = _third_classify;
        return relatedGoods;
    }

    // Use this for initialization
    void Start()
    {
        ButtoReplace.onClick.AddListener(OnReplace);
        InitListItem();
        RectTransform rect = this.transform as RectTransform;
        // Places the panel at x 1024, with y at half the screen height downward, measured in units
        // where the screen is 2048 wide. A 1024 by 768 screen gives scale 0.5 and y = -768.
        float scale = Screen.width / 2048f;
        rect.localPosition = new Vector3(1024, Screen.height / scale /2f*-1, 0);

    }

    void OnReplace()
    {
        // Cycles pages: with pagetotal 3, is_first goes 1, 2, 3, then back to 1.
        is_first++;
        if(is_first > pagetotal)
        {
            is_first = 1;
        }
        InitListItem();
    }

    void InitListItem()
    {
        // Destroys the previous page's clones before the new request, so pages never stack.
        while (items.Count > 0)
        {
            GameObject.Destroy(items[0]);
            items.RemoveAt(0);
        }
        Loading.SetActive(true);
        Empty.SetActive(false);
        int asked = ++requests;
        DataManager.Instance.CreateInterface().getRelatedGoodsRec(sku_id,is_first,third_classify, null, (data) =>
        {
            // Only the answer to the latest request fills the strip.
            if (asked != requests)
                return;
            if (data != null && ((Hashtable)data).Count != 0)
            {
                // The (int) cast unboxes, so pagetotal must arrive as a boxed int.
                pagetotal = (int)((Hashtable)data)["pagetotal"];
                ArrayList list = (ArrayList)((Hashtable)data)["list"];
                Empty.SetActive(list.Count == 0);
                foreach (var item in list)
                {
                    // The AR type instantiates Item_AR and every other type Item_Normal.
                    GameObject productItemObject = GameObject.Instantiate((ProductsController.Instance.productItemType == ProductItemType.AR ) ?Item_AR:Item_Normal);
                    if (ProductsController.Instance.productItemType == ProductItemType.DownTip)
                    {
                        productItemObject.GetComponent<ProductItem>().isDownModel = true;
                    }
                    else
                    {
                        productItemObject.GetComponent<ProductItem>().isDownModel = false;
                    }
                    productItemObject.GetComponent<ProductItem>().InitData_RelatedGoods(item, (success) =>
                    {
                        if (!success)
                        {
                            Debug.Log("this pis is null");
                        }
                    }, new Vector2(220f, 220f));
                    productItemObject.GetComponent<ProductItem>().onclick = OnClick_ProductItem;
                    // Clones of both prefabs go into the same container, Item_Normal's parent.
                    productItemObject.transform.SetParent(Item_Normal.transform.parent, false);
                    productItemObject.SetActive(true);
                    items.Add(productItemObject);
                }
                Loading.SetActive(false);
            }
            else
            {
                Loading.SetActive(false);
                Empty.SetActive(true);
            }
        });
    }

    void OnClick_ProductItem(ProductItem productItem)
    {
        EventManager.Instance.TriggerEvent(EventKey.OnRelatedGoodstItemSelect, productItem);
    }
    /// <summary>
    /// OnEnable runs before Start, so the first request asks for page 1.
    /// </summary>
    void OnEnable()
    {
        is_first = 1;
        pagetotal = 1;
    }
    void OnDisable()
    {
        EventManager.Instance.RemoveListening(EventKey.OnRelatedGoodstItemSelect);
    }
}
