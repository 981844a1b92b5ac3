/*
 * A name/value node in a tree whose children list starts empty; Print logs this node and then each
 * child in turn, depth first.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropDownItemData
{
    public string name;
    public string value;
    public List<DropDownItemData> childrens = new List<DropDownItemData>();
    public DropDownItemData(string name, string value)
    {
        this.name = name;
        this.value = value;
    }

    public void Print()
    {
        Debug.Log(name + "  " + value);
        for (int i = 0; i < childrens.Count; i++)
        {
            childrens[i].Print();
        }
    }
}
