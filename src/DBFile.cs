/*
 * Plain data holders: DBFile carries a name, a size and a list of product names, and DBProduct a
 * name, a use time and a use count. DBFileManager fills them from the FileModel and Product
 * tables.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;

using System.IO;
using UnityEngine;
using UnityEngine.UI;

//成员类[File]
public class DBFile
{
    private string name;
    private int size;
    private List<string> productName;
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public int Size
    {
        get { return size; }
        set { size = value; }
    }

    /// <summary>
    /// Built by splitting a comma-separated column, so an empty column gives a one-item list
    /// holding an empty string.
    /// </summary>
    public List<string> ProductName
    {
        get { return productName; }
        set { productName = value; }
    }
}


//成员类[Product]
public class DBProduct
{
    private string name;
    private long useTime;
    private int useCount;

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public long UseTime
    {
        get { return useTime; }
        set { useTime = value; }
    }

    public int UseCount
    {
        get { return useCount; }
        set { useCount = value; }
    }
}
