/*
 * Loads product model data and other resources, one request for each instance. Create makes a
 * fresh GameObject that carries the component. GetProductInfo asks the interface for SKU or SPU
 * details, fills the item's OBJFILES, order and Size, and then calls Finish. GetResource looks for
 * OBJ text or textures in ResourceManager's caches. If they are not there, it reads a local file
 * or downloads through IDownResource. Every branch of GetResource, and each product reply that
 * reaches Finish, destroys the GameObject, so a tool serves only its first request.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LZStringCSharp;
using UnityEngine.Networking;
public class ResourceTool : MonoBehaviour
{
    /// <summary>
    /// 传入唯一标识符
    /// </summary>
    /// <param name="identify"></param>
    /// <returns></returns>
    public static ResourceTool Create(string identify)
    {
        // Each call builds a new GameObject. The identify value only sets its name, so two tools
        // with the same identify can exist at the same time.
        GameObject go = new GameObject();
        go.name = "ResourceTool_" + identify;
        return go.AddComponent<ResourceTool>();
    }
    void Start()
    {

    }

    private void OnDestroy()
    {
        this.StopAllCoroutines();  //加载图片过程中被删除，回调函数继续执行报错
    }

    #region 模型库接口加载spu和sku



    /// <summary>
    /// Finish is called once the item is filled from the reply, or at once when the reply has no
    /// file table.
    /// </summary>
    public void GetProductInfo(ProductItemData productItemData, Action Finish)
    {


        // The list is rebuilt on every call, including the recursive call from the Sku_Spu branch,
        // so files from an earlier load never pile up with the new ones.
        productItemData.OBJFILES.Clear();
        // A Sku_Spu item first looks up its SPU. The section reply is searched for the sku_base
        // entry, the item is rewritten as type "spu" with ProductItemDataType Spu, and the method
        // calls itself, which then takes the spu branch below.
        if (productItemData.ProductItemDataType == ProductItemDataType.Sku_Spu)  //默认加载Spu
        {
            DataManager.Instance.CreateInterface().getSection(null, (obj) =>
              {
                  ArrayList sectionitem = (ArrayList)((Hashtable)obj)["sectionitem"];
                  foreach (object o in sectionitem)
                  {
                      if (((Hashtable)o).ContainsKey("identify"))
                      {
                          string identify = ((Hashtable)o)["identify"].ToString();
                          if (identify == "sku_base")
                          {
                              Hashtable data = ((Hashtable)o).GetHashtable("data");
                              // The SPU id comes from the nested $id field of spu_id and replaces
                              // the id that was sent with the section request.
                              productItemData.id = data.GetHashtable("spu_id")["$id"].ToString();
                              productItemData.order = data.GetHashtable("order");
                              productItemData.type = "spu";
                              productItemData.ProductItemDataType = ProductItemDataType.Spu;
                              // The recursive call comes before break, so only the first sku_base
                              // entry is used.
                              GetProductInfo(productItemData, Finish);
                              break;
                          }
                      }
                  }
              }, productItemData.id, productItemData.type, DataManager.Instance.user_id);
        }
        else if (productItemData.type == "sku")
        {

            // The first callback does nothing; only the second one handles the reply for this item
            // id.
            DataManager.Instance.CreateInterface().getWebSkuInfo((obj) =>
              {

              }, (obj) =>
              {
                  Hashtable OBJ_FILES = ((Hashtable)obj).GetHashtable("obj_files");
                  // With no obj_files (or a failed request, whose reply is empty) the product has no
                  // files, and Finish is called at once.
                  if (OBJ_FILES == null) { Finish?.Invoke(); Destroy(gameObject); return; }

                  foreach (object o in OBJ_FILES.Keys)
                  {
                      // Only entries whose value is itself a Hashtable become OBJFILE records;
                      // other values are skipped.
                      if (OBJ_FILES[o].GetType() == typeof(Hashtable))
                      {
                          Hashtable objfile = (Hashtable)OBJ_FILES[o];
                          OBJFILE objfile_data = new OBJFILE(objfile);
                          productItemData.OBJFILES.Add(objfile_data);
                      }
                  }

                  Hashtable m_Size = ((Hashtable)obj).GetHashtable("size");
                  // Each axis becomes 0 when its text is empty and is otherwise converted to
                  // float. For example, x "", y "1.5" and z "2" give (0, 1.5, 2).
                  float size_X = string.IsNullOrEmpty(m_Size["x"].ToString()) ? 0 : Convert.ToSingle(m_Size["x"]);
                  float size_Y = string.IsNullOrEmpty(m_Size["y"].ToString()) ? 0 : Convert.ToSingle(m_Size["y"]);
                  float size_Z = string.IsNullOrEmpty(m_Size["z"].ToString()) ? 0 : Convert.ToSingle(m_Size["z"]);
                  Vector3 vector3 = new Vector3(size_X, size_Y, size_Z);
                  // A zero vector, such as when all three axes are empty, keeps the item's earlier
                  // Size instead of overwriting it.
                  if (vector3 != Vector3.zero)
                  {
                      productItemData.Size = vector3;  //spu类型的模型加载完的大小保留


                  }
                  if (Finish != null)
                  {
                      Finish();
                      // Finish is cleared after it is called, so it runs at most once. The tool is
                      // destroyed only together with that call.
                      Finish = null;
                      Destroy(gameObject);
                  }

              }, productItemData.id);
        }
        else if (productItemData.type == "spu")
        {
            DataManager.Instance.CreateInterface().getarobj((obj) =>
            {

            }, (obj) =>
            {
                // ItemFinish is set as soon as this callback runs, before the platforms are
                // checked.
                DataManager.Instance.ItemFinish = true;
                Hashtable platforms = ((Hashtable)obj).GetHashtable("platforms");
                if (platforms == null) { Finish?.Invoke(); Destroy(gameObject); return; }

                // Units from every platform that has a units table are merged into one OBJFILES
                // list, in Hashtable enumeration order, which is not defined.
                foreach (object o in platforms.Keys)
                {
                    if (platforms[o].GetType() == typeof(Hashtable))
                    {
                        Hashtable platform = (Hashtable)platforms[o];

                        if (platform.ContainsKey("units"))
                        {
                            Hashtable OBJ_FILES = platform.GetHashtable("units");

                            foreach (object unitKey in OBJ_FILES.Keys)
                            {
                                OBJFILE objfile_data = new OBJFILE(OBJ_FILES.GetHashtable(unitKey));
                                productItemData.OBJFILES.Add(objfile_data);
                            }

                        }


                    }


                }


                Hashtable m_Size = ((Hashtable)obj).GetHashtable("size");
                // The order from the reply replaces the order that was sent with the request.
                productItemData.order = ((Hashtable)obj).GetHashtable("order");  //使用指令满足条件的排序
                float size_X = string.IsNullOrEmpty(m_Size["x"].ToString()) ? 0 : Convert.ToSingle(m_Size["x"]);
                float size_Y = string.IsNullOrEmpty(m_Size["y"].ToString()) ? 0 : Convert.ToSingle(m_Size["y"]);
                float size_Z = string.IsNullOrEmpty(m_Size["z"].ToString()) ? 0 : Convert.ToSingle(m_Size["z"]);
                // Unlike the sku branch, Size is always assigned here, even when it comes out as
                // zero.
                productItemData.Size = new Vector3(size_X, size_Y, size_Z);

                if (Finish != null)
                {
                    Finish();
                    Finish = null;
                    Destroy(gameObject);
                }
            }, productItemData.id, productItemData.order);
        }
    }

    //获取当前物体的一个属性，比如下载go模型，就需要下载url,width,height,使用回调返回，事件传入对象，ResourceType，传入的url及是否压缩
    public void GetResource(string filename, ResourceType resourceType, Action<string> action, int ImageZipwidth = 0, int ImageZipheight = 0, int ImageZipSize = 300)  //默认压缩图片大于300 
    {

        // The plain URL is built first. The OBJ and Image branches use it as it is, while ImageZip
        // replaces it with a sized URL.
        string URI= DataManager.Instance.GetTheHttp(filename);  //传入的是缩略图文件名称

        if (resourceType == ResourceType.OBJ)
        {
            // OBJ text is looked for in three places in turn: the in-memory MOBJFiles cache, then
            // a local file found by CheckFile, then a download.
            if (!ResourceManager.Instance.MOBJFiles.ContainsKey(filename))
            {
                if (!ResourceManager.Instance.CheckFile(filename))  //指定地址没有，下载 保存的是第一个数据
                {
                    // IDownResource writes the download to disk when it is long enough and always
                    // stores it in MOBJFiles, so this callback only passes on the name.
                    StartCoroutine(IDownResource(URI, filename, filename, ResourceType.OBJ, (string fname, string kyefilename, object obj) =>
                    {
                        action(fname);
                        Destroy(gameObject);
                    }));
                }
                else//有，读取
                {
                    // The file on disk is read into MOBJFiles, so the next request for the same
                    // name is served from the cache.
                    ResourceManager.Instance.GetLocalFileWWW(filename, (contont) =>
                    {
                        ResourceManager.Instance.MOBJFiles[filename] = contont;
                        action(filename);
                        Destroy(gameObject);
                    });
                }
            }
            else
            {
                // The callback receives the name, and the caller reads the content from MOBJFiles
                // by that name.
                action(filename);
                Destroy(gameObject);
            }

        }
        else if (resourceType == ResourceType.ImageZip)
        {
            // The cache key joins the name with all three size values, so one file fetched at
            // different sizes keeps separate textures. For example, "a.jpg" with 200, 100 and 300
            // gives "a.jpg_200_100_300".
            string key_filename = filename + "_" + ImageZipwidth + "_" + ImageZipheight + "_" + ImageZipSize;

            if (!ResourceManager.Instance.MTextures.ContainsKey(key_filename))
            {
                // The width and height are used only when both are non-zero. Otherwise the
                // ImageZipSize value chooses the URL, but the key still includes width and height,
                // so 200 and 0 give "a.jpg_200_0_300".
                if (ImageZipwidth != 0 && ImageZipheight != 0)  //为0的话是否压缩判断
                {
                    URI = DataManager.Instance.GetTheHttp(filename, new Vector2(ImageZipwidth, ImageZipheight));  //项目中的图片路径
                }
                else
                {
                    URI = DataManager.Instance.GetTheHttp(filename, ImageZipSize); //判断主题模式图片路径
                }


                StartCoroutine(IDownResource(URI, filename, key_filename, ResourceType.ImageZip, (string fname, string keyfilename, object obj) =>
                {
                    // The key is checked again when the download arrives because another tool may
                    // have stored the same texture in the meantime, and Dictionary.Add throws on a
                    // duplicate key.
                    if (!ResourceManager.Instance.MTextures.ContainsKey(keyfilename))
                    {
                        ResourceManager.Instance.MTextures.Add(keyfilename, (Texture2D)obj);  //保存压缩图片
                    }
                    // The caller gets the combined key, not the file name, and must use that key
                    // to read MTextures.
                    action(keyfilename);
                    Destroy(gameObject);

                }));
            }
            else
            {
                action(key_filename);
                Destroy(gameObject);
            }


        }
        else if (resourceType == ResourceType.Image)
        {
            // A full image does not depend on the size parameters, so it is cached under the file
            // name alone, apart from the resized images.
            string image_key = filename;

            if (!ResourceManager.Instance.MTextures.ContainsKey(image_key))
            {
                StartCoroutine(IDownResource(URI, filename, image_key, ResourceType.Image, (string fname, string keyfilename, object obj) =>
                {
                    // The same second check as in ImageZip stops a texture stored by a parallel
                    // download from causing a duplicate Add.
                    if (!ResourceManager.Instance.MTextures.ContainsKey(keyfilename))
                    {
                        ResourceManager.Instance.MTextures.Add(keyfilename, (Texture2D)obj);  //保存原图
                    }
                    action(keyfilename);
                    Destroy(gameObject);

                }));
            }
            else
            {
                action(image_key);
                Destroy(gameObject);
            }
        }
    }
    /// <summary>
    /// 下载资源
    /// </summary>
    /// <param name="m_path">下载url——www对象的参数</param>
    /// <param name="filename">文件名称</param>
    /// <param name="resourceType"></param>
    /// <param name="action_return">text或者上传好的texture2d</param>
    /// <returns></returns>

    public IEnumerator IDownResource(string m_path, string filename, string Key_filename, ResourceType resourceType, OnResourceLoaded action_return)
    {

        // The WWW request is checked once per frame until isDone. The branches below then use its
        // texture or text directly.
        WWW www = new WWW(m_path);

        while (!www.isDone)
        {
            yield return null;
        }
        if (resourceType == ResourceType.ImageZip || resourceType == ResourceType.Image)
        {
            // Textures are handed back without being cached here; the callbacks in GetResource
            // store them in MTextures.
            action_return(filename, Key_filename, www.texture);
        }
        else if (resourceType == ResourceType.OBJ)
        {
            //保存名称为指定名称
            if (Encoding.Default.GetBytes(www.text).Length > 20)  //后台没找到图片返回的数据为空  文件只要大于20个字节就是个文件
            {
                // The text is saved under the plain file name exactly as it arrived, before it is
                // decompressed.
                ResourceManager.Instance.WriteFile(filename, www.text);
            }

            yield return null;
            string objfile = string.Empty;
            // A reply of 20 bytes or fewer, counted with Encoding.Default, counts as no file.
            // Nothing is written, and both the cache entry and the callback get an empty string.
            if (Encoding.Default.GetBytes(www.text).Length > 20)
            {
                objfile = LZString.DecompressFromBase64(www.text);
            }

            // The indexer overwrites any existing entry, so a repeated download replaces the
            // cached text instead of throwing.
            ResourceManager.Instance.MOBJFiles[filename] = objfile;
            action_return(filename, Key_filename, objfile);

        }
        www.Dispose();
    }
    //下载缓存中的文件，www返回结果
    public IEnumerator IDownLocalObj(string m_path, string filename, string Key_filename, ResourceType resourceType, OnResourceLoaded action_return)
    {

        // This waits the same way as IDownResource, but OBJ text is passed back unchanged: there
        // is no decompression, file write or cache update.
        WWW www = new WWW(m_path);

        while (!www.isDone)
        {
            yield return null;
        }
        if (resourceType == ResourceType.ImageZip || resourceType == ResourceType.Image)
        {
            action_return(filename, Key_filename, www.texture);
        }
        else if (resourceType == ResourceType.OBJ)
        {
            action_return(filename, Key_filename, www.text);
        }
    }

    /// <summary>
    /// 判断图片类型
    /// </summary>
    /// <param name="fileData">图片文件的字节数组</param>
    /// <returns>文件的类型:JPG,PNG,GIF,BMP</returns>
    public string IsImage(byte[] fileData)
    {
        // Anything shorter than ten bytes is not taken for an image.
        if (fileData == null || fileData.Length < 10)
        {
            return null;
        }

        // The checks run in a fixed order and the first match wins. An array of ten or more bytes
        // that matches none of them returns null.
        if (fileData[0] == 0x47 && fileData[1] == 0x49 && fileData[2] == 0x46)
        {
            return "GIF";
        }

        // This test reads bytes 1 to 3 and does not look at byte 0.
        if (fileData[1] == 0x50 && fileData[2] == 0x4E && fileData[3] == 0x47)
        {
            return "PNG";
        }

        // Every JPG starts with the FF D8 marker, whether a JFIF or an Exif header follows.
        if (fileData[0] == 0xFF && fileData[1] == 0xD8)
        {
            return "JPG";
        }

        if (fileData[0] == 0x42 && fileData[1] == 0x4D)
        {
            return "BMP";
        }
        return null;
    }
    #endregion
}
