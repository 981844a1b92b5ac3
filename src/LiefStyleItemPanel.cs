/*
 * Lays out a brand's life-style filter buttons and group blocks inside a scroll-view item and
 * computes the item's height. Init clones AllButton once per LifeStyleItems entry and places the
 * clones left to right. It wraps to a row 160 units lower when the next button would pass the
 * parent's width. It then clones LiefStyleItemGroup once per LifeStyles entry and stacks the
 * clones downward by each group's returned height. Every clone is kept in lists so the next Init
 * can destroy it, and InitHight turns the two running heights into height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LiefStyleItemPanel : BaseScroolViewItem
{
    public MSGrid gridLayoutGroup;
    public LiefStyleItemGroup LiefStyleItemGroup;

    /// <summary>
    /// Holds the data from the last Init with a non-null argument; a null argument leaves it
    /// unchanged.
    /// </summary>
    brandLifeStyle g_brandLifeStyles;

    public Button AllButton;

    /// <summary>
    /// _temp_height1 is the extra height added by wrapped button rows, 160 per wrap; _temp_height2
    /// is the summed height of the stacked groups.
    /// </summary>
    public float _temp_height1;
    public float _temp_height2;

    /// <summary>
    /// Stays 0 unless an entry reports itself selected, and then becomes the running height at that
    /// point plus 50; a selected group overwrites a selected button.
    /// </summary>
    public float SelectPosition;
    public List<GameObject> lists = new List<GameObject>();
    void Start()
    {
        AllButton.onClick.AddListener(OnAllButtonClick);   
    }

    void OnEnable()
    {
        ProductCategoryManager.Instance.OnLifeStyleChange += OnLifeStyleChange;
    }

    void OnDisable()
    {
        ProductCategoryManager.Instance.OnLifeStyleChange -= OnLifeStyleChange;
    }

    /// <summary>
    /// The array carries the parent key at index 0 and the child key at index 1, so it needs at
    /// least two elements.
    /// </summary>
    void OnLifeStyleChange(string[] lifeStyle)
    {
        SetSelectLiefStyle(lifeStyle[0], lifeStyle[1],true);
    }

    public LiefStyleItemPanel Init(brandLifeStyle _brandLifeStyle)
    {
        SelectPosition = 0;

        // Init may be called again for a different brand, so clones from the previous build are
        // destroyed first, and their heights with them.
        RemoveAllObject();
        _temp_height1 = _temp_height2 = 0;

        if (_brandLifeStyle != null)
        {
            g_brandLifeStyles = _brandLifeStyle;

            _temp_height1 = 0;
            // Every clone is assumed to share the template's width, and cur starts at the
            // template's own position, so the first clone lands one step to its right.
            float width = AllButton.GetComponent<RectTransform>().sizeDelta.x;
            Vector3 rowStart = AllButton.GetComponent<RectTransform>().localPosition;
            Vector3 cur = rowStart;

            bool issel = false;

            foreach (var item in g_brandLifeStyles.LifeStyleItems)
            {
                cur += new Vector3(width + 50, 0, 0);
                // Example: with width 200, a start x of 0 and a parent 600 wide, the first clone
                // goes to 250 (450 fits). The second would go to 500 (700 does not fit), so it
                // moves to x 0 one row lower instead.
                if (cur.x + width > AllButton.transform.parent.GetComponent<RectTransform>().rect.size.x)
                {
                    rowStart -= new Vector3(0, 160, 0);
                    cur = rowStart;
                    _temp_height1 += 160;
                }
                // The template Button must also carry a LiefStyleItem, since the clone's component
                // is read from it.
                var _lifeStyleItem = GameObject.Instantiate<Button>(AllButton).GetComponent<LiefStyleItem>();

                _lifeStyleItem.GetComponent<RectTransform>().localPosition = cur;
                // SetParent with false keeps local values, so the position set just before
                // survives the reparenting.
                _lifeStyleItem.transform.SetParent(AllButton.transform.parent, false);
                _lifeStyleItem.gameObject.SetActive(true);
                bool isselected = _lifeStyleItem.Init(item);

                if (isselected)
                {
                    issel = true;
                }
                lists.Add(_lifeStyleItem.gameObject);
            }
            // A selected button sets the offset from the wrapped-row height alone; the group loop
            // below may replace it.
            if (issel)
            {
                issel = false;
                SelectPosition = _temp_height1 + 50;
            }

            _temp_height2 = 0;
            foreach (var item in g_brandLifeStyles.LifeStyles)
            {
                var _itemGrop = GameObject.Instantiate<LiefStyleItemGroup>(LiefStyleItemGroup).GetComponent<LiefStyleItemGroup>();

                _itemGrop.transform.SetParent(LiefStyleItemGroup.transform.parent, false);
                // Each group sits at the negated running total, so groups stack downward in
                // LifeStyles order.
                _itemGrop.GetComponent<RectTransform>().localPosition = new Vector2(0, _temp_height2 * -1);
                _itemGrop.gameObject.SetActive(true);
                bool isselected = false;
                _temp_height2 += _itemGrop.Init(item, ref isselected).height;
                if (isselected)
                {
                    isselected = false;
                    // The running total already includes this group, so the offset points just
                    // past the selected group's bottom, plus 50.
                    SelectPosition = _temp_height2 + 50;
                }
                lists.Add(_itemGrop.gameObject);
                // Ends as the total group height; with no LifeStyles the grid height is left
                // untouched.
                gridLayoutGroup.height = _temp_height2;
            }
        }

        // Also runs for a null argument, which leaves both heights at 0 and gives height 350.
        InitHight();
        return this;
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, but the list is cleared at once so a
    /// following Init starts empty.
    /// </summary>
    void RemoveAllObject()
    {
        for (int i = 0; i < lists.Count; i++)
        {
            GameObject.Destroy(lists[i]);
        }
        lists.Clear();
    }

    /// <summary>
    /// Example: one wrap (160) and groups totalling 400 give 300 + 400 + 160 + 50 = 910.
    /// </summary>
    public override void InitHight()
    {
        height = 300 + _temp_height2 + _temp_height1 + 50;
    }
    /// <summary>
    /// Raises the shared event with two empty keys, which SetSelectLiefStyle answers by
    /// highlighting AllButton; nothing happens if no handler is attached.
    /// </summary>
    void OnAllButtonClick()
    {
        if (ProductCategoryManager.Instance.OnLifeStyleChange != null)
            ProductCategoryManager.Instance.OnLifeStyleChange(new string[] { string.Empty, string.Empty });
    }

    /// <summary>
    /// Only the AllButton highlight is handled here. It is cleared first and set again only when
    /// selected is true and both keys are empty, and cloned buttons are left alone.
    /// </summary>
    public void SetSelectLiefStyle(string pid, string id, bool selected)
    {
        AllButton.GetComponent<ProductBaseButton>().SetStatus(false);
        if (selected)
        {
            if (pid == string.Empty && id == string.Empty)
            {
                AllButton.GetComponent<ProductBaseButton>().SetStatus(true);
            }
        }
    }
}
