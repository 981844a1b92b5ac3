/*
 * Builds one FunctionGroup clone per function entry under the template's parent and lets
 * MScrollView stack them. The owning panel sets status after calling Init. btn_all clears the
 * manager's Function.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSelectFunctionChild : MonoBehaviour
{
    public bool status;
    public Button btn_all;
    public List<FunctionGroup> list = new List<FunctionGroup>();
    public FunctionGroup FunctionGroup;

    public MScrollView MScrollView;
    // Use this for initialization
    void Start()
    {
        btn_all.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        ProductCategoryManager.Instance.Function = string.Empty;
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void Init(List<function> functionList)
    {
        // The list is emptied before rebuilding, so it holds only the groups from this call.
        list.Clear();
        foreach (var item in functionList)
        {
            var group = GameObject.Instantiate<FunctionGroup>(this.FunctionGroup);
            group.transform.SetParent(this.FunctionGroup.transform.parent, false);
            // Each clone starts at the template's world position, and ChangeContont then offsets
            // it by the heights of the children before it.
            group.transform.position = this.FunctionGroup.transform.position;
            group.gameObject.SetActive(true);
            group.Init(item);

            // The clone for the final entry hides its child named Line, so that child must exist.
            if(item == functionList[functionList.Count-1])
            {
                group.transform.Find("Line").gameObject.SetActive(false);
            }

            list.Add(group);
        }
        this.MScrollView.ChangeContont();
    }

    public void SetCurrentSelectFuction()
    {
        foreach(var item in list)
        {
            item.SetCurrentSelectFucntion();
        }
    }
}
