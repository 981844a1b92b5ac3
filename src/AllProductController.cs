/*
 * Fills two scroll lists on demand. Start hooks AddElement to the scroll-end callback of each
 * list's MScrollView. Each time either list reports its end, more copies of the ProductItem prefab
 * are added under that list's content.
 */
using Paca.Utils;
using UnityEngine;
using UnityEngine.UI;

public class AllProductController : MonoBehaviour
{
    public GameObject ProductItem;
    public Dropdown Drd_Type;
    public Dropdown Drd_BrandList;
    public Dropdown Drd_ProductCustomList;
    public Dropdown Drd_FunctionList;
    public ScrollRect ScrollRect_Product;
    public ScrollRect ScrollRect_Record;

    // Start is called before the first frame update
    void Start()
    {
        ScrollRect_Product.GetComponent<MScrollView>().OnScrollEnd = new System.Func<ScrollRect, bool>(AddElement);
        ScrollRect_Record.GetComponent<MScrollView>().OnScrollEnd = new System.Func<ScrollRect, bool>(AddElement);
    }
    bool AddElement(ScrollRect scrollRect)
    {
        // Each scroll-end adds a fixed batch of ten items. The false return is handed back to
        // MScrollView.
        for (int i = 0; i < 10; i++)
        {
            GameObject obj = GameObject.Instantiate(ProductItem);
            obj.transform.SetParent(scrollRect.content);
        }
        return false;
    }
}
