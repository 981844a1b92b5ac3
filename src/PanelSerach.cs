/*
 * Keeps recent search terms as buttons and runs searches. Terms live in one comma-separated
 * setting named Search in DBFileManager; Start splits it into tips and creates buttons for the
 * first limit entries, each keyed by its term in list. Submitting a non-empty term adds it, drops
 * the oldest when tips is full, saves the string, sets ProductCategoryManager.Search and calls
 * OnSearch. After msGrid lays out the buttons, its OnSortFinish callback resizes the grid and
 * calls SetRadius on each button.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PanelSerach : MonoBehaviour
{
    public SubmitInputField inputfile;
    public Button Button_Cancle;

    public Button Button_Tip;

    public MSGrid msGrid;
    public Dictionary<string, RoundRect> list = new Dictionary<string, RoundRect>();
    public int limit = 10;
    string strtip;
    /// <summary>
    /// tips and strtip are kept in step: tips is the split list and strtip the joined string.
    /// </summary>
    List<string> tips;

    private void OnEnable()
    {
        msGrid.SortItem();
    }
    // Use this for initialization
    void Start()
    {
        inputfile.OnEditorFinish = InputFieldonValueChanged;
        Button_Cancle.onClick.AddListener(OnCancle);
        InitTips();

        msGrid.OnSortFinish = () => {
            msGrid.GetComponent<RectTransform>().sizeDelta = new Vector2(msGrid.GetComponent<RectTransform>().sizeDelta.x, msGrid.height);
            foreach(var item in list.Values)
            {
                item.SetRadius();
            }
        };
    }

    void InitTips()
    {
        strtip = DBFileManager.GetSingle().GetSetValue("Search");   
        // Split keeps empty entries, e.g. "a,,b" gives three items; the empty one is skipped below
        // but still counts toward limit.
        tips = strtip.Split(',').ToList();
        for (int i = 0; i < tips.Count && i < limit; i++)
        {
            var item = tips[i];
            if (item == string.Empty)
                continue;
            InitItem(item);
        }
        msGrid.SortItem();
    }

    //取消搜索
    private void OnCancle()
    {
        ProductCategoryManager.Instance.OnSearch(string.Empty);
    }

    void InitItem(string itemname)
    {
        Button button = Instantiate<Button>(this.Button_Tip).GetComponent<Button>();
        button.name = itemname;

        button.transform.SetParent(Button_Tip.transform.parent, false);
        // Terms over 20 characters show their first 20 plus "...", while the button name and key
        // keep the full term.
        if (itemname.Length > 20)
        {
            string lname = itemname.Substring(0, 20) + "...";
            button.GetComponentInChildren<Text>(true).text = lname;
        }
        else
        {
            button.GetComponentInChildren<Text>(true).text = itemname;
        }
        // Both fitters are applied now so the button widths are correct before the grid sorts.
        button.transform.GetChild(0).GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
       
        button.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        button.gameObject.SetActive(true);
        // The newest button becomes the first child.
        button.transform.SetAsFirstSibling();
        list.Add(itemname, button.GetComponent<RoundRect>());
        button.gameObject.AddComponent<SearchButton>().Init(itemname);
    }



    /// <summary>
    /// 输入搜索
    /// </summary>
    /// <param name="arg0"></param>
    private void InputFieldonValueChanged(string arg0)
    {
        if (!string.IsNullOrEmpty(arg0))
        {
            // At capacity a new term drops the oldest entry, the first in the string, from tips,
            // the string and the buttons.
            if (tips.Count >= limit && !list.ContainsKey(arg0))
            {
                tips.RemoveAt(0);
                string str = strtip.Substring(0, strtip.IndexOf(','));
                if (list.ContainsKey(str))
                {
                    GameObject.Destroy(list[str].gameObject);
                    list.Remove(str);
                }
                // The substring keeps the comma and Trim removes it, so "a,b,c" becomes "b,c".
                strtip = strtip.Substring(strtip.IndexOf(',')).Trim(',');
            }
            // A term already listed is not moved or saved again, but the search still runs.
            if (!list.ContainsKey(arg0))
            {
                tips.Add(arg0);
                this.InitItem(arg0);
                strtip += "," + arg0;
                msGrid.SortItem();
                // Trim drops the leading comma when strtip was empty, so "" plus ",x" is saved as
                // "x".
                DBFileManager.GetSingle().UpdateSetValue("Search", strtip.Trim(','));
            }
            if (ProductCategoryManager.Instance.OnSearch != null)
            {
                ProductCategoryManager.Instance.Search = arg0;
                ProductCategoryManager.Instance.OnSearch(arg0);


            }
            // The input is cleared even when no search listener is attached.
            inputfile.text = string.Empty;
        }
    }

    void Update()
    {
        // In the editor the Return key submits the text; elsewhere only SubmitInputField's
        // OnEditorFinish does.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyUp(KeyCode.Return) && inputfile.text != string.Empty)
            {
                //搜索
                InputFieldonValueChanged(inputfile.text);
            }
        }
    }
}
