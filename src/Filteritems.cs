/*
 * Shows the active product filters as a row of labels for function, brand, lifestyle and search
 * text. InitData reads the current selections from ProductCategoryManager and ProductPanelData,
 * shows or hides each label, and writes its localised or display text. The enclosing
 * HorizontalLayoutGroup is then re-laid out so the visible labels close up. Any of the label
 * objects may be left unassigned, and each one is then skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Filteritems : MonoBehaviour
{

    public GameObject BtnFunction;
    public GameObject BtnBrand;
    public GameObject BtnlifeStyle;
    public GameObject BtnSearch;

    public GameObject BtnBrandAll;

    private void OnEnable()
    {
        if (BtnBrandAll != null)
        {
            BtnBrandAll.GetComponentInChildren<Text>(true).text = DataManager.Instance.getLanguageValue("allBrand");
        }

        // The coroutine repeats the horizontal layout one frame after enabling, once the label
        // text set here and in InitData has had a frame to update.
        StartCoroutine(RebuildLayoutNextFrame());
    }

    IEnumerator RebuildLayoutNextFrame()
    {
        // Yielding null waits a single frame before the layout pass.
        yield return null;
        GetComponent<HorizontalLayoutGroup>().SetLayoutHorizontal();
    }

    private void OnDisable()
    {
    }

    public void InitData()
    {
        if (BtnFunction != null)
        {
            string functionName = ProductCategoryManager.Instance.GetFunctionName(ProductPanelData.Instance.Function, true);
            BtnFunction.GetComponent<Text>().text = functionName;
        }

        if (BtnBrand != null)
        {
            if (!string.IsNullOrEmpty(ProductCategoryManager.Instance.Brand))
            {
                BtnBrand.SetActive(true);
                BtnBrand.GetComponent<Text>().text = ProductCategoryManager.Instance.GetBrandName(ProductCategoryManager.Instance.Brand);
            }
            else
            {
                // With no brand chosen, the all-brands text goes on BtnBrand only when there is no
                // separate BtnBrandAll; otherwise BtnBrand is hidden and BtnBrandAll, shown below,
                // takes its place.
                if (BtnBrandAll == null)
                {
                    BtnBrand.GetComponent<Text>().text = DataManager.Instance.getLanguageValue("allBrand");
                    BtnBrand.SetActive(true);
                }
                else
                {
                    BtnBrand.SetActive(false);
                }
            }
        }

        if (BtnBrandAll != null)
        {
            if (string.IsNullOrEmpty(ProductCategoryManager.Instance.Brand))
            {
                BtnBrandAll.SetActive(true);
            }
            else
            {
                BtnBrandAll.SetActive(false);
            }
        }

        if (BtnlifeStyle != null)
        {
            if (!string.IsNullOrEmpty(ProductCategoryManager.Instance.LifeStyle))
            {
                BtnlifeStyle.SetActive(true);
                BtnlifeStyle.GetComponent<Text>().text = ProductCategoryManager.Instance.GetLifeStyleName(ProductCategoryManager.Instance.LifeStyle, true);
            }
            else
            {
                BtnlifeStyle.SetActive(false);
            }
        }

        if (BtnSearch != null)
        {
            if (!string.IsNullOrEmpty(ProductCategoryManager.Instance.Search))
            {
                BtnSearch.SetActive(true);
                foreach (var item in BtnSearch.GetComponentsInChildren<Text>())
                {
                    // Every Text child gets the search string plus four trailing spaces, so all
                    // copies of the label stay the same.
                    item.text = ProductCategoryManager.Instance.Search + "    ";
                }
                // The ContentSizeFitter resizes the search label to its new text width before the
                // row is laid out.
                BtnSearch.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
            }
            else
            {
                BtnSearch.SetActive(false);
            }
        }
        // The row is re-laid out after labels were shown or hidden, so positions match the visible
        // set.
        GetComponent<HorizontalLayoutGroup>().SetLayoutHorizontal();

    }
}
