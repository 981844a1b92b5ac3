/*
 * Keeps a local draft of the current scene layout for each user. SaveLocalDataFirst writes the
 * starting product list from CameraSettingData, starts the timer and sets begin. After that,
 * Update rebuilds the draft from the live product transforms whenever more than 60 real-time
 * seconds have passed. Both save paths fill the same LocalDataBean, choose "add" or "update"
 * depending on whether a slide page id is set, and write the JSON through ResourceManager under
 * DataManager's user_id. ResetSaveData deletes that same file and restarts the 60-second wait.
 */
using Paca.Utils;
using System;
using UnityEngine;

public class AutoSaveController : MonoBehaviour
{
    public static AutoSaveController Instance;
    /// <summary>
    /// Real time, in seconds since startup, of the last save or reset. Update measures the interval
    /// against it.
    /// </summary>
    private float m_time;

    public bool begin = false;

    private void Awake()
    {
        Instance = this;

         
        

        // This large start value keeps the 60-second check from passing until real time exceeds
        // 100060 seconds, unless SaveLocalDataFirst or ResetSaveData first sets m_time to the
        // current time.
        m_time = 100000;

    }

    void Update()
    {
        // Nothing is saved periodically until begin is true. SaveLocalDataFirst sets it.
        if (!begin)
        {
            return;
        }

        // The interval must be strictly more than 60 seconds. For example, a save at 10.0 s means
        // the next one happens on the first frame after 70.0 s.
        if (Time.realtimeSinceStartup - m_time > 60f)
        {
            this.SaveLocalData();
            m_time = Time.realtimeSinceStartup;
        }
    }

    public void ResetSaveData()
    {
        // Restarting the interval here makes the next periodic save come about 60 seconds after
        // the file is deleted, not on the next frame.
        m_time = Time.realtimeSinceStartup;
        ResourceManager.Instance.DeleteFile(DataManager.Instance.user_id);
    }

    private void SaveLocalData()
    {
        LocalDataBean localDataBean = new LocalDataBean();


        Debug.Log("shuliang:"+ProductsController.Instance.products.Count);

            foreach (Transform product in ProductsController.Instance.products)
            {
            Product temp = new Product();
                // Every entry in ProductsController's products list must carry a ProductsInfo
                // component. Its productItemData supplies all the non-transform fields.
                ProductItemData p_item= product.GetComponent<ProductsInfo>().productItemData;
            temp.uid = p_item.uid.ToString();

            // World position is multiplied by 1000, with y and z swapped. A product at (0.5, 0.25,
            // 2) is written as x "500", y "2000", z "250".
            temp.model_Position_x = (product.position.x * 1000).ToString();
            temp.model_Position_y = (product.position.z * 1000).ToString();
            temp.model_Position_z = (product.position.y * 1000).ToString();
            // Euler angles get the same y/z swap, and the swapped pair is negated. Scale swaps y
            // and z without any scaling.
            temp.model_angle_x = product.rotation.eulerAngles.x.ToString();
            temp.model_angle_y = (product.rotation.eulerAngles.z * -1).ToString();
            temp.model_angle_z = (product.rotation.eulerAngles.y * -1).ToString();
            temp.model_scale_x = product.localScale.x.ToString();
            temp.model_scale_y = product.localScale.z.ToString();
            temp.model_scale_z = product.localScale.y.ToString();
            temp.type = p_item.type;
            temp.name = p_item.name;
            temp.id = p_item.id;
            temp.brand_id = p_item.brand_id;
            temp.order = p_item.order;
            temp.imageSrc = p_item.imageSrc;
            // productsType is stored one higher than the in-memory value. SaveLocalDataFirst
            // applies the same offset.
            temp.productsType = p_item.productsType + 1;
            temp.third_classify = p_item.third_classify;
            temp.classify = p_item.classify;
            temp.Category = p_item.Category;
            temp.Scale = p_item.Scale;
            temp.Length = p_item.Length;
            temp.Width = p_item.Width;
            temp.Heigth = p_item.Heigth;
            temp.Brightness = p_item.Brightness;
            temp.High = p_item.High;
            localDataBean.products.Add(temp);
            }
        // With no slide page id, the draft is a new entry named from the localized draft label
        // plus "--" and the month and day, and it is tied to the scene's id. Otherwise it targets
        // the existing page for update.
        if (string.IsNullOrEmpty(DataManager.Instance.slide_page_id))
        {
            localDataBean.type = "add";
            localDataBean.savename = DataManager.Instance.getLanguageValue("draft") + "--" + DateTime.Now.ToString("MMdd");
            localDataBean.slide_page_id = SceneDataController.Instance._id;
        }
        else
        {
            localDataBean.type = "update";
            localDataBean.slide_page_id = DataManager.Instance.slide_page_id;
        }

        // The data is keyed by the user id, which is the same key ResetSaveData deletes.
        ResourceManager.Instance.WriteLocalData(DataManager.Instance.user_id, JsonSerializer.Encode(localDataBean));

        Debug.Log("xie");
    }

    public void SaveLocalDataFirst()
    {

        LocalDataBean localDataBean = new LocalDataBean();

        // The stored model_Position, model_angle and model_scale values are copied as they stand.
        // They do not get the ×1000 scaling, axis swap or negation that SaveLocalData applies to
        // live transforms.
        foreach (ProductItemData item in CameraSettingData.Instace.LoginProductData)
        {
            Product temp = new Product();
            ProductItemData p_item = item;
            temp.uid = p_item.uid.ToString();
            temp.model_Position_x = item.model_Position.x.ToString();
            temp.model_Position_y = item.model_Position.y.ToString();
            temp.model_Position_z = item.model_Position.z.ToString();
            temp.model_angle_x = item.model_angle.x.ToString();
            temp.model_angle_y = item.model_angle.y.ToString();
            temp.model_angle_z = item.model_angle.z.ToString();
            temp.model_scale_x = item.model_scale.x.ToString();
            temp.model_scale_y = item.model_scale.y.ToString();
            temp.model_scale_z = item.model_scale.z.ToString();
            temp.type = p_item.type;
            temp.name = p_item.name;
            temp.id = p_item.id;
            temp.brand_id = p_item.brand_id;
            temp.order = p_item.order;
            temp.imageSrc = p_item.imageSrc;
            temp.productsType = p_item.productsType + 1;
            temp.third_classify = p_item.third_classify;
            temp.classify = p_item.classify;
            temp.Category = p_item.Category;
            temp.Scale = p_item.Scale;
            temp.Length = p_item.Length;
            temp.Width = p_item.Width;
            temp.Heigth = p_item.Heigth;
            temp.Brightness = p_item.Brightness;
            temp.High = p_item.High;
            localDataBean.products.Add(temp);
        }

        if (string.IsNullOrEmpty(DataManager.Instance.slide_page_id))
        {
            localDataBean.type = "add";

            
            localDataBean.savename = DataManager.Instance.getLanguageValue("draft") + "--" + DateTime.Now.ToString("MMdd");
            localDataBean.slide_page_id = SceneDataController.Instance._id;
        }
        else
        {
            localDataBean.type = "update";
            localDataBean.slide_page_id = DataManager.Instance.slide_page_id;
        }

        ResourceManager.Instance.WriteLocalData(DataManager.Instance.user_id, JsonSerializer.Encode(localDataBean));

        Debug.Log("xie");

        // Starting the timer here means the first periodic save follows about 60 seconds after
        // this one.
        m_time = Time.realtimeSinceStartup;
        begin = true;
    }
}
