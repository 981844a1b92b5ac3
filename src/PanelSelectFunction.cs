/*
 * Lets the user pick a function filter under one of two module tabs, "C4" for Toggle_Furniture and
 * "C3" for Toggle_Ornaments. Picking a tab writes its code to ProductCategoryManager.Module. On
 * first use it builds that tab's child panel from GetSortFunction, and afterwards it refreshes the
 * panel's selection. While enabled, a function change is stored in the manager and shown on
 * BtnFunction, and OnFilterChange is raised with code 0. The panel then hides itself. The close
 * buttons report through OnCloseEvent whether a function was chosen since enabling.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class PanelSelectFunction : MonoBehaviour
{
    public string g_function;
    public MToggle Toggle_Furniture;
    public string g_type;
    public MToggle Toggle_Ornaments;

    public PanelSelectFunctionChild panelSelectFunctionChild_Furniture;
    public PanelSelectFunctionChild panelSelectFunctionChild_Ornaments;

    public GameObject BtnFunction;
    public Button Button_Search;
    public Button Button_Close;
    public Button Button_Close_1;
    public System.Action<bool> OnCloseEvent;
    bool isExe = false;
    void OnEnable()
    {
        this.isExe = false;
        BtnFunction.GetComponent<Text>().text = ProductCategoryManager.Instance.GetFunctionName(ProductCategoryManager.Instance.Function,true);
        ProductCategoryManager.Instance.OnFunctionChange += OnFunctionChange;
        // Any module other than "C4" opens the "C3" tab.
        if (ProductCategoryManager.Instance.Module == "C4")
        {
            // SetStatus does not touch the rest of the group, so both toggles are set explicitly.
            Toggle_Furniture.SetStatus(true);
            Toggle_Ornaments.SetStatus(false);
            // The handler is called directly, so MToggle's onClick and group refresh are bypassed.
            OnMToggleClick(Toggle_Furniture, true);
        }
        else
        {
            OnMToggleClick(Toggle_Ornaments, true);
            Toggle_Furniture.SetStatus(false);
            Toggle_Ornaments.SetStatus(true);
        }
    }

    void OnFunctionChange(string obj)
    {
        this.isExe = true;
        g_function = obj;
        ProductCategoryManager.Instance.Function = g_function;
        BtnFunction.GetComponent<Text>().text = ProductCategoryManager.Instance.GetFunctionName(g_function,true);
        // The panel hides only when a filter listener exists; hiding it runs OnDisable, which
        // unsubscribes.
        if (ProductCategoryManager.Instance.OnFilterChange != null)
        {
            ProductCategoryManager.Instance.OnFilterChange(0, g_function);
            this.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        ProductCategoryManager.Instance.OnFunctionChange -= OnFunctionChange;
    }
    void Start()
    {

        // The handlers are assigned here, after the first OnEnable has already run.
        this.Toggle_Furniture.onClick = new Func<MToggle, bool, bool>(this.OnMToggleClick);
        this.Toggle_Ornaments.onClick = new Func<MToggle, bool, bool>(this.OnMToggleClick);


        this.Button_Close.onClick.AddListener(this.OnClose);
        this.Button_Close_1.onClick.AddListener(this.OnClose);

        // Start runs the handler again for the tab OnEnable opened, so Module stays as shown.
        OnMToggleClick(ProductCategoryManager.Instance.Module == "C4" ? this.Toggle_Furniture : this.Toggle_Ornaments, true);
    }

    private void OnClose()
    {
        if (OnCloseEvent != null)
        {
            OnCloseEvent(isExe);
        }
    }

    /// <summary>
    /// Acts only when a toggle turns on; a toggle turning off falls through. A child's status flag
    /// makes its Init run once, and later picks only refresh the selection. It returns true in
    /// every case.
    /// </summary>
    private bool OnMToggleClick(MToggle mToggle, bool mstatus)
    {
        if (mToggle == Toggle_Furniture && mstatus)
        {
            g_type = "C4";
            ProductCategoryManager.Instance.Module = g_type;
            if (!this.panelSelectFunctionChild_Furniture.status)
            {
                this.panelSelectFunctionChild_Furniture.Init(ProductCategoryManager.Instance.GetSortFunction());

                this.panelSelectFunctionChild_Furniture.status = true;
            }
            else
                this.panelSelectFunctionChild_Furniture.SetCurrentSelectFuction();
        }
        else if (mToggle == Toggle_Ornaments && mstatus)
        {
            g_type = "C3";
            ProductCategoryManager.Instance.Module = g_type;
            if (!this.panelSelectFunctionChild_Ornaments.status)
            {
                this.panelSelectFunctionChild_Ornaments.Init(ProductCategoryManager.Instance.GetSortFunction());

                this.panelSelectFunctionChild_Ornaments.status = true;
            }
            else
                this.panelSelectFunctionChild_Ornaments.SetCurrentSelectFuction();
        }
        return true;
    }
}
