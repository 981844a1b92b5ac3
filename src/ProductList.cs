/*
 * Lists the products in the current scene as one row per group of products sharing the same image
 * source and name, each row showing how many are in that group. Create loads the panel prefab from
 * Resources and attaches it under a parent. Start then builds the rows and wires the close button.
 * InitProducLtist first destroys the rows it made before, so calling it again rebuilds the list
 * without duplicates. It then groups the products, shows Tip only when there are none, and clones
 * the template row once per group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProductList: MonoBehaviour
{

    /// <summary>
    /// Template row: each group gets a clone of it, and the clones are placed under this template's
    /// own parent.
    /// </summary>
    [SerializeField]
    public ProductListItem producLtistItem;
    // Use this for initialization
    void Start()
    {
        InitProducLtist();
        // Closing destroys the whole panel and sets XuanfuAnNiuShow on UIRoot back to true.
        closebutton.onClick.AddListener(() =>
        {
            Destroy(this.gameObject);
            UIRoot.Instance.XuanfuAnNiuShow = true;
        });
    }


    //创建加载产品清单
    public static ProductList Create(Transform parent)
    {
        ProductList go = Instantiate(Resources.Load<ProductList>("Prefabs/ProductListNew"));
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the new parent.
        go.transform.SetParent(parent, false);
        return go;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public GameObject Tip;


    public Button closebutton;
    public List<ProductListItem> list = new List<ProductListItem>();
    public void InitProducLtist()
    {
        // Always removing index 0 empties the list while destroying each old row.
        while (list.Count > 0)
        {
            Destroy(list[0].gameObject);
            list.RemoveAt(0);
        }

        Dictionary<string, ItemData> dit = new Dictionary<string, ItemData>();
        //初始化当前场景的物品和数量

        foreach (var item in ProductsController.Instance.products)
        {
            var data = item.GetComponent<ProductsInfo>().productItemData;
            // The key joins image source and name with a comma; for example, two products with
            // image "a.png" and name "Chair" share key "a.png,Chair", giving count 2 and both
            // transforms.
            if (dit.ContainsKey(data.imageSrc + "," + data.name))
            {
                dit[data.imageSrc + "," + data.name].conut += 1;
                dit[data.imageSrc + "," + data.name].targets.Add(item);
            }
            else
            {
                ItemData temp = new ItemData();
                temp.conut = 1;
                temp.targets.Add(item);
                dit.Add(data.imageSrc + "," + data.name, temp);
            }
        }
        if (dit.Count == 0)
        {
            Tip.SetActive(true);
        }
        else
        {
            Tip.SetActive(false);
        }
        foreach (var item in dit)
        {
            ProductListItem producLtistItem = Instantiate(this.producLtistItem);
            // Name and image come from the first product itself, as either may hold a comma.
            var first = item.Value.targets[0].GetComponent<ProductsInfo>().productItemData;
            producLtistItem.InitData(first.name, item.Value.conut, first.imageSrc, item.Value.targets, this.gameObject);
            list.Add(producLtistItem);
            producLtistItem.gameObject.SetActive(true);
            producLtistItem.transform.SetParent(this.producLtistItem.transform.parent, false);
        }
    }
    /// <summary>
    /// Per-group tally: conut is incremented with every transform added to targets.
    /// </summary>
    class ItemData
    {
        public int conut;
        public List<Transform> targets = new List<Transform>();
    }
}
