/*
 * Serializable data records for a locally saved design: LocalDataBean holds the save type, name,
 * page id, an image add type and a list of Product entries. Each Product keeps a model's position,
 * angles and scale as separate string components, plus its identity, order and category fields. A
 * new Product starts with Scale, Length, Width and Height at 100 and Brightness at 29, while High
 * and productsType start at zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// json_data key get from java run key is data
/// </summary>
[Serializable]
public class LocalDataBean
{
    /// scene,design_photo,template,use_template
    public string type;
    public string savename;
    public string slide_page_id;

    /// version 0.1 add https请求无法加载的图片下载
    /// base64 or soft
    public string add_type = "soft";

    /// <summary>
    /// Starts as an empty list on a new bean, so products can be added without a null check.
    /// </summary>
    public List<Product> products = new List<Product>();
}

[Serializable]
public class Product
{
    public string uid;

    public string model_Position_x;
    public string model_Position_y;
    public string model_Position_z;

    public string model_angle_x;
    public string model_angle_y;
    public string model_angle_z;

    public string model_scale_x;
    public string model_scale_y;
    public string model_scale_z;

    public string type;
    public string name;
    public string id;
    public string brand_id;
    public Hashtable order;

    /// <summary>
    /// 资源文件下载地址（如果在项目保存的时候上传的话，2D不上传，3D上传，这个字段应该为空字符串）
    /// </summary>
    public string imageSrc;
    public int productsType;

    public int Scale = 100;

    public int Length = 100;

    public int Width = 100;

    public int Heigth = 100;

    public int High;

    public int Brightness = 29;

    public string third_classify;
    public string classify;
    public string Category;
}
