/*
 * Keeps a local SQLite database at a path given to SetAppDBPath, which must be called first
 * because it sets that path and creates the two dictionaries the other members use. If the file is
 * missing, a bundled model.db is copied out of the app package. Product and FileModel rows are
 * mirrored in memory, keyed by name, while the TSet table holds string key/value settings. Every
 * database call opens its own connection through InitDBAccess and closes it before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;
using System.Data;

using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class DBFileManager
{
    private DbAccess db;
    /// <summary>
    ///Data directory after puling out
    /// </summary>
    private string appDBPath;
    public Dictionary<string, DBFile> DBFiles;

    public Dictionary<string, DBProduct> DBProducts;
    public DBFileManager()
    {
    }


    public Dictionary<string, string> DBTSet;
    static private DBFileManager single;

    /// <summary>
    /// Creates the shared instance on the first call and returns that same object afterwards.
    /// </summary>
    static public DBFileManager GetSingle()
    {
        if (single == null)
            single = new DBFileManager();
        return single;
    }

    /// <summary>
    /// Copies the bundled database first if the file is gone, then opens a new connection that the
    /// caller must close.
    /// </summary>
    private DbAccess InitDBAccess()
    {
        if (!CheckFileDBExist())
        {
            CreateDataSource();
        }

        return new DbAccess("URI=file:" + appDBPath);
    }

    public void SetAppDBPath(string _appDBPath)
    {
        appDBPath = _appDBPath;
        DBFiles = new Dictionary<string, DBFile>();
        DBProducts = new Dictionary<string, DBProduct>();
        // A freshly copied database is not read here, so both dictionaries stay empty until a
        // later SetAppDBPath call finds the file.
        if (CheckFileDBExist())
        {
            InitMemoryFile();
        }
        else
        {
            CreateDataSource();
        }

        CreateTsetTable();
    }

    public bool CheckFileDBExist()
    {
        return File.Exists(appDBPath);
    }
    public void InitMemoryFile()
    {
        db = InitDBAccess();

        SqliteDataReader reader = db.ReadFullTable("Product");
        while (reader.Read())
        {
            //Loading local resources
            DBProduct product = new DBProduct();
            product.Name = reader.GetString(reader.GetOrdinal("Name"));
            product.UseTime = reader.GetInt64(reader.GetOrdinal("UseTime"));
            product.UseCount = reader.GetInt32(reader.GetOrdinal("UseCount"));
            // Dictionary.Add throws on a duplicate name, which leaves the reader and connection
            // open.
            DBProducts.Add(product.Name, product);
        }
        reader.Close();

        reader = db.ReadFullTable("FileModel");
        while (reader.Read())
        {
            //Loading local resources
            DBFile file = new DBFile();
            file.Name = reader.GetString(reader.GetOrdinal("Name"));
            file.ProductName =
                reader.GetString(reader.GetOrdinal("ProductName")).Split(',').ToList();
            file.Size = reader.GetInt32(reader.GetOrdinal("Size"));
            DBFiles.Add(file.Name, file);
        }

        reader.Close();
        db.CloseSqlConnection();
    }

    public void CreateDataSource()
    {
        Debug.Log("CreateDataSource");
        // On Android, jar:file with "!/assets/" addresses a file inside the application package,
        // which the File APIs cannot read directly.
        WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/model.db");
        // Spins until the download finishes, blocking the calling thread.
        while (!www.isDone)
        {
        }

        // Overwrites any file at the path with the downloaded bytes.
        File.WriteAllBytes(appDBPath, www.bytes);
        Debug.Log("CopyEnd");
    }

    public void CreateTsetTable()
    {
        db = InitDBAccess();
        int tableCount = 0;
        SqliteDataReader reader = db.TabbleIsExist("TSet");
        while (reader.Read())
        {
            // The last row's column c wins; a zero or no rows at all means the table is absent and
            // gets created.
            tableCount = reader.GetInt32(reader.GetOrdinal("c"));
        }

        if (tableCount == 0)
        {
            db.CreateTable("TSet",
                new string[] {"Key", "Value"},
                new string[] {"TEXT", "TEXT"});
        }

        db.CloseSqlConnection();
    }

    public void AddSetValue(string key, string value)
    {
        db = InitDBAccess();
        db.InsertInto("TSet", new string[] {key, value});
        db.CloseSqlConnection();
    }

    public void UpdateSetValue(string key, string value)
    {
        db = InitDBAccess();
        db.UpdateInto("TSet", new string[] {"Value"}, new string[] {value}, "Key", "=", key);
        db.CloseSqlConnection();
    }

    /// <summary>
    /// Scans every TSet row until the first key match. A missing key returns string.Empty and also
    /// inserts an empty-valued row, after this connection is closed, so later lookups and
    /// UpdateSetValue find it.
    /// </summary>
    public string GetSetValue(string key)
    {
        db = InitDBAccess();
        string value = string.Empty;
        bool isCreate = false;
        SqliteDataReader reader = db.ReadFullTable("TSet");
        while (reader.Read())
        {
            string tempKey = reader.GetString(reader.GetOrdinal("Key"));
            if (tempKey == key)
            {
                isCreate = true;
                value = reader.GetString(reader.GetOrdinal("Value"));
                break;
            }
        }

        reader.Close();
        db.CloseSqlConnection();
        if (!isCreate)
        {
            AddSetValue(key, string.Empty);
        }
        
        return value;
    }

    /// <summary>
    /// Writes only to the table; the DBProducts dictionary is left unchanged.
    /// </summary>
    public void AddProduct(DBProduct product)
    {
        db = InitDBAccess();
        db.InsertInto("Product",
            new string[]
            {
                product.Name,
                product.UseTime.ToString(),
                product.UseCount.ToString()
            });
        db.CloseSqlConnection();
    }

    public void DeleteProductByName(string value)
    {
        // Removing an absent name does nothing in memory; the table delete still runs.
        DBProducts.Remove(value);
        
        db = InitDBAccess();
        db.Delete("Product", new string[] {"Name"}, "==", new string[] {value});
        db.CloseSqlConnection();
    }
    public void UpdateProduct(DBProduct product)
    {
        db = InitDBAccess();
        db.UpdateInto("Product",
            new string[] {"UseTime", "UseCount"},
            new string[] {product.UseTime.ToString(), product.UseCount.ToString()},
            "Name", "=", product.Name);
        db.CloseSqlConnection();
    }

    public DBProduct GetProductByName(string name)
    {
        if (DBProducts.ContainsKey(name))
        {
            return DBProducts[name];
        }

        return null;
    }

    public void AddFileModel(DBFile file)
    {
        // Adds to memory before touching the database, so a duplicate name throws before anything
        // is written.
        DBFiles.Add(file.Name,file);
        db = InitDBAccess();
        db.InsertInto("FileModel", new string[]
        {
            file.Name,
            file.Size.ToString(),
            file.ProductName.Tostring(),
        });
        db.CloseSqlConnection();
    }

    public void DeleteFileModelByName(string value)
    {
        DBFiles.Remove(value);

        db = InitDBAccess();
        db.Delete("FileModel", new string[]{"Name"},"==",new string[]{value});
        db.CloseSqlConnection();
    }
    /// <summary>
    /// Only the ProductName column is rewritten; Size keeps its stored value.
    /// </summary>
    public void UpdateFileModel(DBFile dBFile)
    {
        db = InitDBAccess();
        db.UpdateInto("FileModel",new []{"ProductName"},
            new[]{dBFile.ProductName.Tostring()},
            "Name","=",dBFile.Name);
        db.CloseSqlConnection();
    }
    /// <summary>
    /// Returns null when the name is not in the loaded dictionary.
    /// </summary>
    public DBFile GetFileModelByName(string name)
    {
        if (DBFiles.ContainsKey(name))
        {
            return DBFiles[name];
        }

        return null;
    }
}
