/*
 * Holds the camera-setting product list in a singleton created on first access, and rebuilds that
 * list from either DataManager's local data or a server Hashtable. InitData clears
 * LoginProductData, turns each source record into a ProductItemData, and then calls
 * DataManager.perfectCameraSettingData to adjust the 3D products. Callers should read the list
 * only after InitData returns. IsContainKsy finds products by uid, and CreateVector3 reads server
 * vectors. The Convert helpers turn a Unity Vector3 back into Hashtables with y and z swapped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A plain class rather than a MonoBehaviour, reached only through Instace, so every caller shares
/// one LoginProductData list.
/// </summary>
public class CameraSettingData
{
    // 单例实例
    private static CameraSettingData instance;
    // 属性，用于访问单例实例
    public static CameraSettingData Instace
    {
        get
        {
            // 如果实例为空，则创建新的实例
            if (instance == null)
            {
                instance = new CameraSettingData();
            }
            return instance;
        }
    }
    /// <summary>
    /// This is the shared product list. InitData empties and refills it, and other code reads it or
    /// checks it through IsContainKsy.
    /// </summary>
    public List<ProductItemData> LoginProductData = new List<ProductItemData>();

    /// <summary>
    /// Scans the list in order and returns true at the first product whose uid equals key. It
    /// returns false for an empty list.
    /// </summary>
    public bool IsContainKsy(long key){
        foreach (var item in LoginProductData)
        {
            if(item.uid == key){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 初始化数据 ，将参数装换成对象
    /// </summary>
    /// <param name="val"></param>
    public void InitData(Hashtable val)
    {
        // Each call replaces the earlier contents instead of appending to them.
        LoginProductData.Clear();

        // The uselocaldata flag picks the source: saved local products, or the server Hashtable in
        // val. When local data is used, val is not read at all.
        if(DataManager.Instance.uselocaldata){
            if (DataManager.Instance.localedata.savename != null)
            {
                // The save name is copied only when the local data has one, so a null keeps
                // ResourceManager's current value.
                ResourceManager.Instance.saveName = DataManager.Instance.localedata.savename;
            }
            foreach (var item in DataManager.Instance.localedata.products)
            {
                ProductItemData productData = new ProductItemData();
                productData.sourceIndex = 2; //3D
                // Local fields are stored as strings. long.Parse and float.Parse throw on
                // malformed text, and float.Parse follows the current culture's decimal separator.
                productData.uid = long.Parse(item.uid);
                productData.model_Position.x = float.Parse(item.model_Position_x);
                productData.model_Position.y = float.Parse(item.model_Position_y);
                productData.model_Position.z = float.Parse(item.model_Position_z);
                productData.model_angle.x = float.Parse(item.model_angle_x);
                productData.model_angle.y = float.Parse(item.model_angle_y);
                productData.model_angle.z = float.Parse(item.model_angle_z);
                productData.model_scale.x = float.Parse(item.model_scale_x);
                productData.model_scale.y = float.Parse(item.model_scale_y);
                productData.model_scale.z = float.Parse(item.model_scale_z);
                productData.type = item.type;
                productData.name = item.name;
                productData.id = item.id;
                productData.brand_id = item.brand_id;
                productData.order = item.order;
                productData.imageSrc = item.imageSrc;
                productData.productsType = item.productsType;
                productData.third_classify = item.third_classify;
                productData.classify = item.classify;
                productData.Category = item.Category;
                productData.Scale = item.Scale;
                productData.Length = item.Length;
                productData.Width = item.Width;
                productData.Heigth = item.Heigth;
                productData.Brightness = item.Brightness;
                productData.High = item.High;
                LoginProductData.Add(productData);
            }
        }else{
            // The timestamp seeds the uids for server products. Adding 1 per product gives
            // consecutive values within one call, for example 1000, 1001, 1002.
            long currentTime = Paca.Utils.PacaUtils.ConvertDateTimeInt(System.DateTime.Now);
            // Products are built only when camerset.options has content. An empty options value
            // leaves the list empty before the final adjustment.
            if (!string.IsNullOrEmpty(val.GetHashtable("camerset")["options"].ToString()))
            {
                Hashtable pList = val.GetHashtable("camerset").GetHashtable("options");
                Hashtable infos = val.GetHashtable("list");
                Hashtable dInfo = new Hashtable();
                if(infos != null){
                    foreach (var key in infos.Keys)
                    {
                        // Indexes the list entries by their own "id" value so that each option can
                        // find its picture and classification. If two entries share an id, the one
                        // enumerated later wins.
                        dInfo[(infos.GetHashtable(key)["id"])] = infos.GetHashtable(key);
                    }
                }
                // Options are grouped under outer keys, and each inner key is one product record.
                foreach (var pItem in pList.Keys)
                {
                    foreach (var pValue in pList.GetHashtable(pItem).Keys)
                    {
                        ProductItemData productData = new ProductItemData();
                        productData.sourceIndex = 2; //3D
                        productData.uid = currentTime;
                        productData.model_Position = CreateVector3(pList.GetHashtable(pItem).GetHashtable(pValue).GetHashtable("position"));
                        productData.model_angle = CreateVector3(pList.GetHashtable(pItem).GetHashtable(pValue).GetHashtable("rotation"));
                        productData.model_scale = CreateVector3(pList.GetHashtable(pItem).GetHashtable(pValue).GetHashtable("zoom"));
                        productData.type = pList.GetHashtable(pItem).GetHashtable(pValue)["type"] as string;
                        productData.name = pList.GetHashtable(pItem).GetHashtable(pValue)["name"] as string;
                        productData.id = pList.GetHashtable(pItem).GetHashtable(pValue)["id"] as string;
                        productData.brand_id = pList.GetHashtable(pItem).GetHashtable(pValue)["brand_id"] as string;
                        productData.order = pList.GetHashtable(pItem).GetHashtable(pValue).GetHashtable("bomorder");
                        // Every option's id needs a matching entry in list, because the lookup
                        // result is cast and indexed without a null check.
                        productData.imageSrc = (dInfo[productData.id] as Hashtable)["pic"] as string;
                        // An empty anchor string is treated as "0", so "" gives productsType 0 and
                        // "2" gives 2.
                        productData.productsType = int.Parse((dInfo[productData.id] as Hashtable)["anchor"] as string == string.Empty ? "0" : (dInfo[productData.id] as Hashtable)["anchor"] as string);

                        productData.third_classify = (dInfo[productData.id] as Hashtable)["product"] as string;
                        productData.classify = (dInfo[productData.id] as Hashtable)["classify"] as string;
                        productData.Category = (dInfo[productData.id] as Hashtable)["category"] as string;
                        // The scale_value block is optional. Without it, Scale, Length, Width and
                        // Heigth are not set here.
                        if( pList.GetHashtable(pItem).GetHashtable(pValue).GetHashtable("scale_value") != null){
                            productData.Scale = int.Parse(pList.GetHashtable(pItem).GetHashtable(pValue).GetHashtable("scale_value")["scale"].ToString());
                            productData.Length = int.Parse(pList.GetHashtable(pItem).GetHashtable(pValue).GetHashtable("scale_value")["long"].ToString());
                            productData.Width = int.Parse(pList.GetHashtable(pItem).GetHashtable(pValue).GetHashtable("scale_value")["width"].ToString());
                            productData.Heigth = int.Parse(pList.GetHashtable(pItem).GetHashtable(pValue).GetHashtable("scale_value")["height"].ToString());
                        }
                        // Brightness is set only when brightness_n is present.
                        if(pList.GetHashtable(pItem).GetHashtable(pValue)["brightness_n"] != null){
                            productData.Brightness = int.Parse(pList.GetHashtable(pItem).GetHashtable(pValue)["brightness_n"].ToString());
                        }
                        // Height above the floor in scene units: the server z is divided by 10,
                        // the first floor pointer's y (scaled by 100) is subtracted, and the
                        // result is divided by the scene scale. For example, z = 1500, pointer y =
                        // 0.5 and scale = 1 gives 150 - 50 = 100.
                        // For productsType 2, DataManager.IEperfectCameraSettingData subtracts the
                        // product's Size.z/10 once the size is known, so High is measured from its lower edge.
                        productData.High = Mathf.RoundToInt((productData.model_Position.z/10f - SceneDataController.Instance.pointers[0].y*100)/SceneDataController.Instance.scale);
                        currentTime = currentTime + 1;
                        LoginProductData.Add(productData);
                    }
                }
            }

        }
        // 在这里调整数据里面没有的3D商品的数据
        DataManager.Instance.perfectCameraSettingData();
    }
    /// <summary>
    /// Reads the x, y and z entries as strings. A value that fails TryParse becomes 0, and so does
    /// a parsed NaN. For example, {x:"1.5", y:"abc", z:"NaN"} gives (1.5, 0, 0).
    /// </summary>
    private Vector3 CreateVector3(Hashtable value)
    {

        string x = value["x"].ToString();
        string y = value["y"].ToString();
        string z = value["z"].ToString();
        float f_x = 0;
        float f_y = 0;
        float f_z = 0;
        float.TryParse(x, out f_x);
        float.TryParse(y, out f_y);
        float.TryParse(z, out f_z);
        if (float.IsNaN(f_x))
        {
            f_x = 0;
        }

        if (float.IsNaN(f_y))
        {
            f_y = 0;
        }

        if (float.IsNaN(f_z))
        {
            f_z = 0;
        }

        return new Vector3(f_x, f_y, f_z);
    }

    /// <summary>
    /// Multiplies each axis by 1000 and swaps y and z, returning strings. For example, (1, 2, 0.5)
    /// gives x "1000", y "500", z "2000".
    /// </summary>
    public Hashtable ConvertPositionL2R(Vector3 vector3){
        return new Hashtable() { { "x", (vector3.x * 1000).ToString() }, { "y", (vector3.z * 1000).ToString() }, { "z", (vector3.y * 1000).ToString() } };
    }

    /// <summary>
    /// Keeps x and moves the negated z into y and the negated y into z, as strings. For example,
    /// (10, 20, 30) gives x "10", y "-30", z "-20".
    /// </summary>
    public Hashtable ConvertRotaionL2R(Vector3 vector3){
        return new Hashtable() { { "x", vector3.x.ToString() }, { "y", (-1 * vector3.z).ToString() }, { "z", (-1 * vector3.y).ToString() } };
    }

    /// <summary>
    /// Does the same axis mapping as ConvertRotaionL2R but stores boxed floats instead of strings.
    /// </summary>
    public Hashtable ConvertVector3THashtable(Vector3 vector3){
        return new Hashtable() { { "x", vector3.x }, { "y", -1 * vector3.z }, { "z", -1 * vector3.y } };
    }
    /// <summary>
    /// Swaps y and z without negating them and stores boxed floats. For example, (1, 2, 3) gives x
    /// 1, y 3, z 2.
    /// </summary>
    public Hashtable ConvertVector3THashtableZ(Vector3 vector3){
        return new Hashtable() { { "x", vector3.x }, { "y", vector3.z }, { "z", vector3.y } };
    }

}
