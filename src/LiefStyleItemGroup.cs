/*
 * Builds one lifestyle category block: a title, a grid whose template button gets an empty entry
 * for the category, and a clone for each item in sort order. While enabled, it listens to
 * OnLifeStyleChange and re-marks its buttons. The ref flag tells the caller whether any clone
 * matched the current lifestyle.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiefStyleItemGroup : BaseScroolViewItem {

    public Text tip;
    public GridLayoutGroup gridLayoutGroup;
    public LiefStyleItem LiefStyleItem;

    lifeStyle g_lifeStyle;

    private void OnEnable()
    {
        ProductCategoryManager.Instance.OnLifeStyleChange += OnSelectLifeStyle;
    }

    private void OnDisable()
    {
        ProductCategoryManager.Instance.OnLifeStyleChange -= OnSelectLifeStyle;
    }

    private void OnSelectLifeStyle(string[] lifeStyle)
    {
        // GetComponentsInChildren without the includeInactive flag finds only active buttons in
        // the grid.
        LiefStyleItem[] items = gridLayoutGroup.GetComponentsInChildren<LiefStyleItem>();
        foreach(LiefStyleItem item in items)
        {
            item.SetStatus(false);
            // Every button is cleared first. A button is set again only when both the parent key
            // and the key match, so an empty parent key leaves all buttons cleared.
            if (lifeStyle[0] != string.Empty && item.g_lifeStyleItem.pkey == lifeStyle[0] && item.g_lifeStyleItem.key == lifeStyle[1])
            {
                item.SetStatus(true);
            }
        }
    }

    public LiefStyleItemGroup Init(lifeStyle _lifeStyle, ref bool selected) {

        g_lifeStyle = _lifeStyle;
        tip.text = g_lifeStyle.name;

        // The template's Init result is ignored; only the clones can set the ref flag.
        lifeStyleItem emptyItem = new lifeStyleItem();
        emptyItem.Init(g_lifeStyle.key, string.Empty);
        LiefStyleItem.Init(emptyItem);

        foreach (var item in g_lifeStyle.GetSortOrderItem())
        {
            GameObject go = Instantiate(LiefStyleItem).GetComponent<LiefStyleItem>().gameObject;
            go.transform.SetParent(LiefStyleItem.transform.parent, false);
            go.SetActive(true);
            bool cselect = go.GetComponent<LiefStyleItem>().Init(item);
            // This is only ever set to true, so the caller's starting value stands when nothing
            // matches.
            if (cselect)
                selected = true;
        }

        InitHight();

        return this;
    }

    public override void InitHight() {
        // Ceiling rows for the items plus the template's "all" entry, e.g. 6 items in 3 columns
        // gives 3 rows.
        int rowNum = g_lifeStyle.items.Count / gridLayoutGroup.constraintCount + 1;

        // For example, with 3 rows, a cell height of 50 and spacing of 10, height = 90 + 150 + 20
        // + 70 = 330.
        height = 90 + rowNum * gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y * (rowNum - 1) + 70;

    }

}
