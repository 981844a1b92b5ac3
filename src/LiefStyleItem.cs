/*
 * A lifestyle filter button. Init marks it selected when its name equals the display name of the
 * current LifeStyle. A click stores the item's keys in the manager and raises OnLifeStyleChange.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiefStyleItem : ProductBaseButton
{

    public lifeStyleItem g_lifeStyleItem;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public bool Init(lifeStyleItem _lifeStyleItem)
    {
        lname = transform.Find("lname").GetComponent<Text>();
        g_lifeStyleItem = _lifeStyleItem;
        lname.SetText(g_lifeStyleItem.name);

        // Matching is by display name, not by key.
        if(_lifeStyleItem.name == ProductCategoryManager.Instance.GetLifeStyleName(ProductCategoryManager.Instance.LifeStyle, true))
        {
            SetStatus(true);
            return true;
        }
        else
        {
            SetStatus(false);
            return false;
        }
    }

    private void OnClick()
    {
        if (ProductCategoryManager.Instance.OnLifeStyleChange != null)
        {
            // Both keys are written before the event fires, so handlers read the new LifeStyle and
            // PLifeStyle.
            ProductCategoryManager.Instance.LifeStyle = g_lifeStyleItem.key;
            ProductCategoryManager.Instance.PLifeStyle = g_lifeStyleItem.pkey;
            ProductCategoryManager.Instance.OnLifeStyleChange(new string[] { g_lifeStyleItem.pkey, g_lifeStyleItem.key });
        }
    }
}
