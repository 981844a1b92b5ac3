/*
 * Loads product models in the background. Each product first gets a placeholder box, made from the
 * "Cube" resource and registered by uid. Its data then waits in ProductItemDatas until CheckTask
 * starts an InitOBJFILE coroutine for it. At most ProductsLimit products load at once, and each
 * product loads at most Limit files at once through CreateModel. When a product finishes, its
 * entry leaves the queue and activeIndex drops by one, so the entries in front of activeIndex are
 * the ones loading. A product with no failed file has its placeholder mesh hidden, its collider
 * sized and its model meshes shown.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Paca.Utils;

public class ModelPool : MonoBehaviour
{

    /// <summary>
    /// Set while CheckTask runs so a second one is never started. RemoveDaata clears it when the
    /// queue empties, and StopAll clears it.
    /// </summary>
    public bool Exe;

    public static ModelPool Instance { get; protected set; }
    public List<GameObject> OBJLoader = new List<GameObject>();
    /// <summary>
    /// Number of queued entries that have started and not yet finished; they sit at the front of
    /// ProductItemDatas.
    /// </summary>
    public int activeIndex = 0;
    /// <summary>
    /// Stays true until the first-product message is closed; until then, boxes with sourceIndex 1
    /// are not selected directly.
    /// </summary>
    public bool firstTime = true;
    public List<ProductItemData> ProductItemDatas = new List<ProductItemData>();
    /// <summary>
    /// 同时加载的对象上限
    /// </summary>
    public int Limit = 10;
    /// <summary>
    /// Placeholder boxes by product uid. InitOBJFILE looks boxes up here, so an entry added through
    /// the single-item AddDaata needs a box already made by CreateBlueBox. Dictionary.Add throws
    /// for a uid that is already present.
    /// </summary>
    public Dictionary<long, Transform> TheBlueBox = new Dictionary<long, Transform>();
    /// <summary>
    /// 同时加载的产品上限
    /// </summary>
    public int ProductsLimit = 5;
    /// <summary>
    /// Box that becomes current when the first-product message is closed.
    /// </summary>
    public Transform theFirstProduct;

    public List<ResourceTool> GO_ResourceTools;

    /// <summary>
    ///  添加一个数据到工作队列中
    /// </summary>
    /// <param name="productItemData"></param>
    public void AddDaata(ProductItemData productItemData)
    {
        // Inserting at activeIndex puts the entry ahead of every waiting one, so it is the next to
        // start.
        ProductItemDatas.Insert(activeIndex, productItemData);
        if (!Exe)
        {
            Exe = true;
            StartCoroutine(CheckTask());
        }
    }
    /// <summary>
    /// 添加一组数据到工作队列中
    /// 按照obj个数从小到大排序
    /// </summary>
    /// <param name="productItemDatas"></param>
    public void AddDaata(List<ProductItemData> productItemDatas)
    {
        //排序
        productItemDatas.Sort(delegate (ProductItemData left, ProductItemData right) {

            if (left.OBJFILES.Count > right.OBJFILES.Count)
            {
                return 1;
            }
            else if (left.OBJFILES.Count == right.OBJFILES.Count)
            {
                return 0;
            }
            else
            {
                return -1;
            }

        });
        // Boxes for the whole batch exist before any of its entries can start.
        CreateBlueBox(productItemDatas);
        // The sorted list joins the queue, after the entries already loading or waiting.
        ProductItemDatas.AddRange(productItemDatas);
        if (!Exe)
        {
            Exe = true;
            StartCoroutine(CheckTask());
        }
    }
    public void RemoveDaata(long uid)
    {
        // Find returns null when no entry has the uid, and then nothing is removed.
        ProductItemDatas.Remove(ProductItemDatas.Find(s => s.uid == uid));
        if (ProductItemDatas.Count == 0)
        {
            Exe = false;
        }
    }
    IEnumerator CheckTask()
    {
        long startTime = PacaUtils.ConvertDateTimeInt(DateTime.Now);
        while (ProductItemDatas.Count > 0 && activeIndex < ProductItemDatas.Count)
        {
            long temp_ProductItemData_uid = ProductItemDatas[0].uid;
            // The entry at activeIndex is the first waiting one. When it finishes, the callback
            // removes it by uid and lowers activeIndex, which frees a slot.
            StartCoroutine(InitOBJFILE(ProductItemDatas[activeIndex], ((uid) =>
            {
                RemoveDaata(uid);
                activeIndex--;
            })));
            activeIndex++;
            // With ProductsLimit 5, the fifth start brings activeIndex to 5, and the loop waits
            // here until a finished product lowers it to 4.
            while (activeIndex >= ProductsLimit)
            {
                yield return null;
            }
        }
        // Every entry has started; this waits for the last ones to finish. An entry added meanwhile
        // is started by a new CheckTask.
        while (activeIndex > 0 && activeIndex >= ProductItemDatas.Count)
        {
            yield return null;
        }
        if (activeIndex < ProductItemDatas.Count)
        {
            StartCoroutine(CheckTask());
        }
        yield return null;
    }
    IEnumerator InitOBJFILE(ProductItemData productItemData, Action<long> _callback)
    {
        int cout = 0;
        // The lookup throws if no box was created for this uid.
        GameObject cube = TheBlueBox[productItemData.uid].gameObject;
        //加载失败标记，根据加载情况进行颜色设置
        // A product without files has nothing to load, so it counts as failed.
        bool badmodle = productItemData.OBJFILES.Count == 0;
        foreach (var item in productItemData.OBJFILES)
        {
            // cout counts files whose load has started but not reported back; each load's callback
            // lowers it and marks the product bad if that file failed.
            cout++;
            GameObject go = new GameObject(item.ValidData.objfile);
            // Passing false keeps the new object's local pose, so it sits at the box's origin in
            // the box's space.
            go.transform.SetParent(cube.transform, false);
            go.AddComponent<CreateModel>().LoadModel(item, delegate (string name, bool _badmodle) {
                cout--;
                if (_badmodle) badmodle = true;
            });

            // With Limit 10, ten files start, then the loop waits until one reports back before
            // starting the eleventh.
            while (cout >= Limit)
            {
                yield return null;
            }
        }
        while (cout > 0)
        {
            yield return null;
        }
        // The queue slot is freed before the box is finished, whether or not a file failed; a
        // failed product keeps its placeholder mesh visible.
        _callback(productItemData.uid);

        if (badmodle)
        {
        }
        else
        {
            // Child 0 is the placeholder mesh; it is hidden once the models are in.
            cube.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
            CreateModel[] createModel = cube.GetComponentsInChildren<CreateModel>();
            foreach (var item in createModel)
            {
                item.SetBrightness(productItemData.Brightness);
            }
            //为cube赋予碰撞和shader
            if (productItemData.productsType == 1)
            {
                // Size maps to the box with Y and Z swapped: Size.z becomes the local height and
                // Size.y the local depth, each divided by 1000, so a Size.z of 2000 gives a height
                // of 2. Type 1 boxes are centred half their depth behind the origin along local Z,
                // type 0 half their height above it, and other types half their height below it.
                cube.GetComponent<BoxCollider>().size = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
                cube.GetComponent<BoxCollider>().center = new Vector3(0, 0, productItemData.Size.y / (-1 * 2 * 1000));
                cube.transform.GetChild(0).localScale = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
                cube.transform.GetChild(0).localPosition = new Vector3(0, 0, productItemData.Size.y / (-1 * 2 * 1000));
            }
            else if (productItemData.productsType == 0)
            {
                cube.GetComponent<BoxCollider>().size = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
                cube.GetComponent<BoxCollider>().center = new Vector3(0, productItemData.Size.z / (1 * 2 * 1000), 0);
                cube.transform.GetChild(0).localScale = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
                cube.transform.GetChild(0).localPosition = new Vector3(0, productItemData.Size.z / (1 * 2 * 1000), 0);
            }
            else
            {
                cube.GetComponent<BoxCollider>().size = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
                cube.GetComponent<BoxCollider>().center = new Vector3(0, productItemData.Size.z / (1 * 2 * 1000) * -1, 0);
                cube.transform.GetChild(0).localScale = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
                cube.transform.GetChild(0).localPosition = new Vector3(0, productItemData.Size.z / (1 * 2 * 1000) * -1, 0);
            }

            // Only type 0 products keep their shadows; every other type has shadow casting turned
            // off on its meshes.
            bool noShadow = productItemData.productsType == 0 ? false : true;
            // Starting at 1 skips the placeholder. Each model child's renderer is expected two
            // levels below it, where it is enabled.
            for (int i = 1; i < cube.transform.childCount; i++)
            {
                MeshRenderer meshRenderer = cube.transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
                meshRenderer.enabled = true;
                if (noShadow)
                {
                    meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }
            }
        }
    }
    public void CreateBlueBox(List<ProductItemData> productItems)
    {
        foreach (ProductItemData productItemData in productItems)
        {
            // Creates boxes in list order, one per product.
            CreateBlueBox(productItemData);
        }
    }
    public Transform CreateBlueBox(ProductItemData productItemData)
    {
        // model_Position is mapped with Y and Z swapped and divided by 1000; the rotation maps the
        // data's axes the same way, with the z and y angles negated.
        GameObject cube = GameObject.Instantiate(Resources.Load<GameObject>("Cube"),
            new Vector3(productItemData.model_Position.x / 1000, productItemData.model_Position.z / 1000, productItemData.model_Position.y / 1000),
            Quaternion.Euler(new Vector3(productItemData.model_angle.x, productItemData.model_angle.z * -1, productItemData.model_angle.y * -1)));
        cube.name = productItemData.uid.ToString();
        float scale = SceneDataController.Instance.scale;
        // Each axis is the scene scale times Scale percent times the dimension in percent: scale
        // 1, Scale 100 and Length 50 give an X scale of 0.5.
        float scaleX = scale * productItemData.Scale / 100 * productItemData.Length / 100;
        float scaleY = scale * productItemData.Scale / 100 * productItemData.Heigth / 100;
        float scaleZ = scale * productItemData.Scale / 100 * productItemData.Width / 100;
        cube.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
        cube.GetComponent<ProductsInfo>().productItemData = productItemData;
        // Types other than 0, 1 and 2 keep the prefab's collider and placeholder size.
        if (productItemData.productsType == 1)
        {
            cube.GetComponent<BoxCollider>().size = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
            cube.GetComponent<BoxCollider>().center = new Vector3(0, 0, productItemData.Size.y / (-1 * 2 * 1000));
            cube.transform.GetChild(0).localScale = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
            cube.transform.GetChild(0).localPosition = new Vector3(0, 0, productItemData.Size.y / (-1 * 2 * 1000));
        }
        else if (productItemData.productsType == 0)
        {
            cube.GetComponent<BoxCollider>().size = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
            cube.GetComponent<BoxCollider>().center = new Vector3(0, productItemData.Size.z / (1 * 2 * 1000), 0);
            cube.transform.GetChild(0).localScale = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
            cube.transform.GetChild(0).localPosition = new Vector3(0, productItemData.Size.z / (1 * 2 * 1000), 0);
        }
        else if (productItemData.productsType == 2)
        {
            cube.GetComponent<BoxCollider>().size = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
            cube.GetComponent<BoxCollider>().center = new Vector3(0, productItemData.Size.z / (1 * 2 * 1000) * -1, 0);
            cube.transform.GetChild(0).localScale = new Vector3(productItemData.Size.x / 1000, productItemData.Size.z / 1000, productItemData.Size.y / 1000);
            cube.transform.GetChild(0).localPosition = new Vector3(0, productItemData.Size.z / (1 * 2 * 1000) * -1, 0);
        }

        // The box is registered with the products controller so it can be selected, and by uid for
        // the loader.
        ProductsController.Instance.products.Add(cube.transform);
        TheBlueBox.Add(productItemData.uid, cube.transform);
        //先自动选到第一个产品
        if (productItemData.sourceIndex == 1)
        {
            // The first such box opens a message and becomes current only when that message
            // closes. firstTime stays true until then, so each further box with sourceIndex 1
            // replaces theFirstProduct and opens another message.
            if (firstTime)
            {
                theFirstProduct = cube.transform;
                EventManager.Instance.TriggerEvent(EventKey.OnFirstTipClose, false);
                MessageOnlyClose.Show(UIRoot.Instance.transform, () =>
                 {
                     // On close, the tip event is raised with true, the stored box becomes
                     // current, any warning window under the UI root is destroyed and the tip
                     // event's listeners are removed.
                     EventManager.Instance.TriggerEvent(EventKey.OnFirstTipClose, true);
                     firstTime = false;
                     ProductsController.Instance.CurrentProduct = theFirstProduct;
                     if (UIRoot.Instance.transform.GetComponentInChildren<WarningWindowClicked>())
                     {
                         Destroy(UIRoot.Instance.transform.GetComponentInChildren<WarningWindowClicked>().gameObject);
                     }
                     EventManager.Instance.RemoveListening(EventKey.OnFirstTipClose);
                 });
            }
            else
            {
                // Once the message has been closed, boxes with sourceIndex 1 become current and
                // are highlighted at once.
                ProductsController.Instance.CurrentProduct = cube.transform;
                ProductsController.Instance.CurrentProduct.GetComponent<ProductHighlightingController>().HighlightingOn();
            }

        }
        return cube.transform;
    }
    public void StopAll()
    {
        // Loading stops: the entries that were loading leave the queue, and the next AddDaata starts
        // CheckTask again for the waiting ones.
        StopAllCoroutines();
        // StopAllCoroutines also ends every InitOBJFILE, whose callbacks would have removed these
        // entries. Their boxes, and any models already attached, stay in the scene.
        ProductItemDatas.RemoveRange(0, activeIndex);
        activeIndex = 0;
        Exe = false;
    }

    private void Awake()
    {
        // Instance refers to the last ModelPool to wake.
        Instance = this;
    }

    /// <summary>
    /// Runs the same steps as the close callback of the first-product message, making
    /// theFirstProduct current directly.
    /// </summary>
    private void LoadFail()
    {
        EventManager.Instance.TriggerEvent(EventKey.OnFirstTipClose, true);
        firstTime = false;
        ProductsController.Instance.CurrentProduct = theFirstProduct;
        if (UIRoot.Instance.transform.GetComponentInChildren<WarningWindowClicked>())
        {
            Destroy(UIRoot.Instance.transform.GetComponentInChildren<WarningWindowClicked>().gameObject);
        }
        EventManager.Instance.RemoveListening(EventKey.OnFirstTipClose);
    }
}
