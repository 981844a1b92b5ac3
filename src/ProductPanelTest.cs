/*
 * Keyboard hooks for exercising the product panel. W initializes category choices with a callback
 * that shows the panel at the UI root's center, then routes value changes to a logging handler. H
 * copies the test string into the text field.
 */
using ARWorldMap.Data;
using ARWorldMap.Product;
using ARWorldMap.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProductPanelTest : MonoBehaviour
{
    public Text text;
    private static Action asa;
    public string test = string.Empty;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            ProductCategoryManager.Instance.InitChoiceItem(new Action(()=> {
                ProductPanel.Show(UIRoot.Instance.Center, ProductItemType.Normal);
            }));
            ProductPanelData.Instance.OnValueChange = OnValueChange;
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            text.SetText(test);
        }
    }

    /// <summary>
    /// Receives the category and string reported by ProductPanelData and only logs them.
    /// </summary>
    private void OnValueChange(CategoryType arg1, string arg2)
    {
        Debug.Log("---------------------------5-----------------------------"+arg1+"    "+arg2);
    }
}
