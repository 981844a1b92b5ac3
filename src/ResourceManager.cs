/*
 * Fronts local storage for the app. Product and model records go through the DBFileManager
 * singleton, whose database path is set in Awake, and loose files live under
 * Application.persistentDataPath. Text read back through GetFile or IEGetLocalFileWWW must be
 * LZString base64 on disk, while entries already in MOBJFiles are returned as stored. The
 * WriteFile overloads skip files that already exist, WriteLocalData overwrites, and ReadFile
 * returns raw text.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using LZStringCSharp;
using System;

public class ResourceManager : MonoBehaviour
{
    public static ResourceManager Instance;
    public string imgZipfileurl = "https://files.example/page/lemon/NEWreadFile/read/blockid/2/size/150/filename/";
    public string imgfileurl = "https://files.example/page/lemon/NEWreadFile/read/blockid/2/filename/";

    public string localurl = "file://";

    public Dictionary<string, Texture2D> MTextures = new Dictionary<string, Texture2D>();

    public Dictionary<string, string> MOBJFiles = new Dictionary<string, string>();

    public string saveName;

    public int index_dropdown = 0;

    public string localPath;

    string appDBPath;

    Dictionary<string, DBProduct> MProducts;

  

    /// <summary>
    /// Sets Instance and the database path, so the singleton and DBFileManager's path are ready
    /// only after this Awake has run.
    /// </summary>
    void Awake()
    {
        Instance = this;
        localPath = Application.persistentDataPath + "/";
        appDBPath = localPath + "model.db";
        Debug.Log(localPath);
        DBFileManager.GetSingle().SetAppDBPath(appDBPath);

        MProducts = DBFileManager.GetSingle().DBProducts;
    }
    //判断产品
    public bool CheckProduct(string ProductName)
    {
        if (MProducts.ContainsKey(ProductName))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 增加一个新的产品信息模型表
    /// </summary>
    /// <param name="Product"></param>
    public void AddProduct(DBProduct Product)
    {
        // A name already present is ignored, leaving both the memory entry and the database row
        // unchanged.
        if (!MProducts.ContainsKey(Product.Name))
        {
            MProducts.Add(Product.Name, Product);
            //同时存入本地数据库
            DBFileManager.GetSingle().AddProduct(Product);
        }
    }
    /// <summary>
    /// 更新产品
    /// </summary>
    /// <param name="Product"></param>
    public void UpdateProduct(DBProduct Product)
    {
        // Only names already in MProducts reach the database, and the in-memory entry is not
        // replaced with the new object.
        if (MProducts.ContainsKey(Product.Name))
        {
            DBFileManager.GetSingle().UpdateProduct(Product);
        }

    }
    /// <summary>
    /// 根据名字获取产品记录
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public DBProduct GetProductByName(string name)
    {
        // Reads from the database rather than from MProducts.
        return DBFileManager.GetSingle().GetProductByName(name);
    }


    /// <summary>
    /// 添加模型数据
    /// </summary>
    /// <param name="file"></param>
    public void AddFileModel(DBFile file)
    {
        DBFileManager.GetSingle().AddFileModel(file);
    }

    /// <summary>
    /// 更新模型数据
    /// </summary>
    /// <param name="DBFile"></param>
    public void UpdateFileModel(DBFile dBFile)
    {
        DBFileManager.GetSingle().UpdateFileModel(dBFile);
    }
    /// <summary>
    /// 根据名字获取模型数据
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public DBFile GetFileModelByName(string name)
    {
        return DBFileManager.GetSingle().GetFileModelByName(name);
    }



    public bool CheckFile(string filename)
    {
        // filename is appended directly to localPath, which already ends with a slash.
        if (File.Exists(localPath + filename))
            return true;
        return false;
    }



    /// <summary>
    /// Returns the literal "err" when neither the memory cache nor disk has the file, so callers
    /// must check for that string. A file on disk is decompressed, as IEGetLocalFileWWW does.
    /// </summary>
    public string GetFile(string filename)
    {
        if (MOBJFiles.ContainsKey(filename))
        {
            // Cached entries are returned without decompression, so MOBJFiles must hold already
            // decompressed text.
            return MOBJFiles[filename];
        }
        else if (CheckFile(filename))
        {
            // Disk text is decoded on every call and is not added to MOBJFiles.
            return LZString.DecompressFromBase64(File.ReadAllText(localPath + filename));
        }
        else
        {
            return "err";
        }
    }

    public void StopAll()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// 读文件
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="callback"></param>
    public void GetLocalFileWWW(string filename, Action<string> callback)
    {
        StartCoroutine(IEGetLocalFileWWW(filename, callback));
    }

    public System.Collections.IEnumerator IEGetLocalFileWWW(string filename, Action<string> callback)
    {
        // The cached path waits one frame before calling back. When the file is neither cached nor
        // on disk, the coroutine ends and callback is never called.
        if (MOBJFiles.ContainsKey(filename))
        {
            yield return null;
            callback(MOBJFiles[filename]);
        }
        else if (CheckFile(filename))
        {
            string poxystr = "file://";
            // A Windows path needs a third slash ahead of the drive letter.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                poxystr = "file:///";
            }
            string url = poxystr + localPath + filename;
            WWW www = new WWW(url);

            while (!www.isDone)
            {
                yield return null;
            }
            // An error is only logged; decompression and the callback still run on whatever text
            // came back.
            if (www.error != null)
                Debug.Log("ERR:" + www.error);
            //************解压
            string objfile = LZString.DecompressFromBase64(www.text);
            www.Dispose();
            callback(objfile);
        }

    }

    /// <summary>
    /// 写文件
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="contont"></param>
    public void WriteFile(string filename, string contont)
    {
        // An existing file is kept and the new content dropped. Content is written as given, so
        // callers that will read it through GetFile must store LZString base64.
        if (!CheckFile(filename))
        {
            File.WriteAllText(localPath + filename, contont);
        }
    }

    /// <summary>
    /// 写图片文件
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="contont"></param>
    public void WriteFile(string filename, byte[] contont)
    {
        if (!CheckFile(filename))
        {
            File.WriteAllBytes(localPath + filename, contont);
        }
    }

    //存本地数据
    public void WriteLocalData(string filename, string contont)
    {
        // Overwrites any existing file, unlike WriteFile.
        File.WriteAllText(localPath + filename, contont);
    }


    /// <summary>
    /// 删除文件
    /// </summary>
    /// <param name="filename"></param>
    public void DeleteFile(string filename)
    {
        if (CheckFile(filename))
        {
            File.Delete(localPath + filename);
        }
    }


    /// <summary>
    /// Returns raw file text without decompressing, and File.ReadAllText throws when the file is
    /// missing.
    /// </summary>
    public string ReadFile(string filename)
    {
        return File.ReadAllText(localPath + filename);
    }
}
