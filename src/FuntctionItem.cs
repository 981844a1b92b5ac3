/*
 * A function filter button. A click makes it the one marked item across all instances and reports
 * its choice through OnFunctionChange.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuntctionItem : ProductBaseButton {

    public functionItem g_functionItem;

    /// <summary>
    /// Shared by every instance, so selecting one button clears the previously selected one in any
    /// group.
    /// </summary>
    public static FuntctionItem Selected;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);   
    }

    public void Init(functionItem _functionItem)
    {
        lname = transform.Find("lname").GetComponent<Text>();
        g_functionItem = _functionItem;
        lname.SetText(g_functionItem.name);
    }

    private void OnClick()
    {
        if (Selected != null&& Selected != this)
        {
            Selected.SetStatus(false);
        }
        Selected = this;
        Selected.SetStatus(true);

        if (ProductCategoryManager.Instance.OnFunctionChange != null)
        {
            // With no item data, the empty string is sent.
            if (g_functionItem == null)
            {
                ProductCategoryManager.Instance.OnFunctionChange(string.Empty);
                return;
            }

            // The "all" entry reports its parent key, so the whole category becomes the Function
            // filter.
            if (g_functionItem.key == "all")
            {
                ProductCategoryManager.Instance.OnFunctionChange(g_functionItem.pkey);
            }
            else
            {
                ProductCategoryManager.Instance.OnFunctionChange(g_functionItem.key);
            }
        }
    }
}
