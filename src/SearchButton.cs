using UnityEngine;
using UnityEngine.UI;

/// <summary>
///搜索的时候自动弹出第一关键词语
/// </summary>
public class SearchButton : MonoBehaviour
{
    string searchlabel;
    void Start () {
        GetComponent<Button>().onClick.AddListener(OnClick);
	}

    /// <summary>
    /// Sets the search text before raising OnSearch so handlers read the new value.
    /// </summary>
    void OnClick()
    {
        if(ProductCategoryManager.Instance.OnSearch != null)
        {
            ProductCategoryManager.Instance.Search = searchlabel;
            ProductCategoryManager.Instance.OnSearch(searchlabel);
        }
    }

    /// <summary>
    /// 对外接口
    /// </summary>
    /// <param name="searchLabel"></param>
    public void Init(string searchLabel)
    {
        searchlabel = searchLabel;
    }

	// Update is called once per frame
	void Update () {
		
	}
}
