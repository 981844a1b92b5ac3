/*
 * Builds one function category block: a title, a grid whose template button becomes the category's
 * "all" entry, and a clone for each item in the category. Items are marked selected when their key
 * or identify matches the manager's current Function. InitHight sizes the block and places its
 * separator line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FunctionGroup : BaseScroolViewItem {

    public Text tip;
    public GridLayoutGroup gridLayoutGroup;

    public FuntctionItem UIFuntctionItem;

    public List<FuntctionItem> list = new List<FuntctionItem>();

    function g_function;

    public GameObject line;


    private void Start()
    {
    }


    public FunctionGroup Init(function _function) {
        // The children are looked up by the names "Tip", "Grid" and "FuntctionItem", so these must
        // exist in the prefab under those names.
        tip = transform.Find("Tip").GetComponent<Text>();
        gridLayoutGroup = transform.Find("Grid").GetComponent<GridLayoutGroup>();
        UIFuntctionItem = gridLayoutGroup.transform.Find("FuntctionItem").GetComponent<FuntctionItem>();

        g_function = _function;

        tip.text = g_function.name;

        // The template keeps an entry built from the category key and "all", and it is left out of
        // the list.
        functionItem allItem = new functionItem();
        allItem.Init(g_function.key, "all");
        UIFuntctionItem.Init(allItem);

        list.Clear();
        foreach (var item in g_function.items) {
            GameObject go = Instantiate(UIFuntctionItem).GetComponent<FuntctionItem>().gameObject;
            go.transform.SetParent(UIFuntctionItem.transform.parent, false);
            go.SetActive(true);
            go.GetComponent<FuntctionItem>().Init(item.Value);

            // The initial state compares the dictionary key, while SetCurrentSelectFucntion
            // compares identify, so both must equal the Function value for consistent marking.
            if (item.Key == ProductCategoryManager.Instance.Function)
            {
                go.GetComponent<FuntctionItem>().SetStatus(true);
            }
            else
            {
                go.GetComponent<FuntctionItem>().SetStatus(false);
            }

            list.Add(go.GetComponent<FuntctionItem>());
        }

        InitHight();

        return this;
    }

    /// <summary>
    /// This re-marks only the cloned items in the list; the template's state is left unchanged.
    /// </summary>
    public void SetCurrentSelectFucntion()
    {
        foreach(FuntctionItem item in list)
        {
            if (item.g_functionItem.identify == ProductCategoryManager.Instance.Function)
            {
                item.SetStatus(true);
            }
            else
            {
                item.SetStatus(false);
            }
        }
    }

    public override void InitHight() {
        // For example, 5 items in 3 columns give 2 rows, and with a cell height of 80 and spacing
        // of 20, height = 100 + 160 + 20 + 50 = 330. The line sits at y = -330, and the final
        // height is 380.
        int rowNum = g_function.items.Count / gridLayoutGroup.constraintCount + 1;

        height = 100 + rowNum * gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y*(rowNum-1) + 50;
        line.transform.localPosition = new Vector3(0,height * -1);

        height += 50;
    }

}
