/*
 * Starts the design module inside a host Android app and keeps its data for the whole session,
 * because the object survives scene loads and is reached through Instance. Awake reads the launch
 * JSON and the language from the host activity and fills the translation table. Start calls Run,
 * which offers to resume a locally saved session and then calls LoadScene to branch on sceneIndex:
 * a local photo, a camera setting fetched from the server, or a single product. The server reply
 * reaches InitData, which turns it into camera, pointer and background state on
 * SceneDataController. LoadTexture then downloads the background and starts the scene load, while
 * DoFinish moves the loading percentage forward at each step. The rest uploads photos and camera
 * settings, fills product data one item at a time, builds file-server URLs, records user
 * operations and looks up translated text.
 */
using Paca.Url;
using Paca.Utils;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 数据管理中心 挂载在 Manager_Elec节点上
/// </summary>
public class DataManager : MonoBehaviour
{
    //控制获取的包的不一样，cranberry为渠道1/mark为渠道2 hickory为渠道3
    public string loadingHttp = "https://otest.example/page/lemon/NEWreadFile/read/blockid/***/filename/";//cg的替换路径
    /// <summary>
    /// Filled in LoadScene only when sceneIndex is neither 1 nor 2 and a non-empty product_id
    /// arrives; without one its id is set to empty before that scene loads.
    /// </summary>
    public ProductItemData ProductItemData_AR;
    public string brand => "hickory";
    /// <summary>
    /// Read again on every access from the first of GlobalData's record keys, and sent as "key"
    /// with each RecordUserOperation request.
    /// </summary>
    public string key => Paca.Global.GlobalData.GetOne().getRecordKey()[0];
    public string enter => "app";
    public string lower_platform => "android";
    /// <summary>
    /// This and the other settable scheme_edit_* and is_own values are filled in LoadScene from the
    /// launch data's "record" table and copied into every recorded operation.
    /// </summary>
    public string scheme_edit_from { set; get; }
    public string scheme_edit_type { get; set; }
    public string is_own { set; get; }
    public string scheme_edit_channel => "hickory";
    public string scheme_edit_opt { set; get; }
    /// <summary>
    /// Set in Awake; DontDestroyOnLoad keeps this object alive across scene loads, so the same
    /// instance stays reachable from later scenes.
    /// </summary>
    public static DataManager Instance { get; protected set; }
    //网络返回数据绑定到Hashtable配置中
    public Hashtable val;
    /// <summary>
    /// Run adds InitData here and RemoveEvent takes it off again; LoadScene hands it to
    /// getCameraSettingHouseOptionbyid, so the camera-setting reply lands in InitData.
    /// </summary>
    private System.Action<object> _callback;
    public string user_id = string.Empty;
    /// <summary>
    /// Filled in LoadScene; emptied there for "add" and "clone", and again after a photo is bound
    /// in IBcamerasettingmax_addUserPhoto.
    /// </summary>
    public string slide_page_id = string.Empty;
    /// <summary>
    /// Defaults to "add" when the launch data has no type; ConfigCameraData checks it for "clone"
    /// and "update" to pick the save name.
    /// </summary>
    public string type = string.Empty;
    /// <summary>
    /// The decoded launch JSON, read in Awake and again in Run; the resume branch of Run overwrites
    /// its type, slide_page_id and add_type before LoadScene reads them.
    /// </summary>
    public Hashtable m_InterfaceData;
    /// <summary>
    /// Shared signature of the three design hooks below; LoadScene subscribes handlers that send
    /// RecordUserOperation tags.
    /// </summary>
    public delegate void EventOnDesignFinsh();
    //家装完成回调
    public EventOnDesignFinsh OnDesignFinsh;
    //家装退出回调
    public EventOnDesignFinsh OnDesignSave;

    /// <summary>
    /// Subscribed in LoadScene for photo modes, "realscene" and "template", each with its own visit
    /// tag; LoadScene adds a handler with += each time it runs.
    /// </summary>
    public EventOnDesignFinsh OnDesignVisit;

    /*提供变量移除对应的产品*/
    public List<ProductItemData> LoginProductData;

    /// <summary>
    /// Keys are the house_option names plus "camera", and values are selected index strings;
    /// GetBackgroundPath joins them into the lookup key of a template background.
    /// </summary>
    public Dictionary<string, string> dic_Wall_Floor_Curtain = new Dictionary<string, string>();//存当前选择的默认值(墙面、地板、窗帘及机位信息)

    //网络请求接口
    Interface netInterface;

    /// <summary>
    /// 1为自拍 2为产品ID
    /// </summary>
    public int sceneIndex = 2;//界面选择

    /// <summary>
    /// 中英切换所用
    /// </summary>
    public int Language = 0;//界面显示语言选择1为英文2为中文

    /// <summary>
    /// Each list is [key, English, Chinese], so getLanguageValue returns the key itself for
    /// Language 0, English for 1 and Chinese for 2.
    /// </summary>
    public Dictionary<string, List<string>> DicTranslate = new Dictionary<string, List<string>>();

    /// <summary>
    /// 产品数据完善后调用回调
    /// </summary>
    public System.Action OnCameraSettingDataFinish;

    private System.Action OnDownLoadProductsFinish;

    public int all_count;

    /// <summary>
    /// 载入进度条
    /// </summary>
    public int loadingpercent = 0;

    /// <summary>
    /// 需要做进度条的事件
    /// </summary>
    public int ToDoSomethingIndex = 5;

    /// <summary>
    /// Set by ConfigDefultBackground to the path of the default background it then downloads.
    /// </summary>
    public string backgroundPath = string.Empty;

    /// <summary>
    /// Replaced in ConfigCameraData by the number of entries in camera_setting; the next and
    /// previous camera helpers wrap their 1-based index with it.
    /// </summary>
    public int camera_Count = 1;//总共的机位

    /// <summary>
    /// True only when the player chose to resume the saved local file in Run; it also stops
    /// IEperfectCameraSettingData from recomputing floating product heights.
    /// </summary>
    public bool uselocaldata = false;
    /// <summary>
    /// Decoded from the saved file in the resume branch of Run; its type, slide_page_id and
    /// add_type replace the launch values.
    /// </summary>
    public LocalDataBean localedata;

    /// <summary>
    /// Each call replaces netInterface, so NetInterface returns whichever Interface was made last;
    /// InitData reads val from that object.
    /// </summary>
    public Interface CreateInterface()
    {
        netInterface = new Interface();
        return netInterface;
    }

    public Interface NetInterface
    {
        get { return netInterface; }
    }

    /// <summary>
    /// Order matters here: the file-server address must replace loadingHttp before any GetTheHttp
    /// call, and parsejson must fill DicTranslate before getLanguageValue is used.
    /// </summary>
    void Awake()
    {
        // Overwrites the field's initial URL with the first configured file-server address;
        // GetTheHttp later replaces its "***" placeholder.
        loadingHttp = Paca.Global.GlobalData.GetOne().getFileServerAddress()[0];

        // Keeps a reference to CameraSettingData's list, not a copy, so products added or removed
        // on either side show up in both.
        LoginProductData = CameraSettingData.Instace.LoginProductData;
        Instance = this;
        DontDestroyOnLoad(this.gameObject);//静态类保证只有一个

        Paca.Global.GlobalData.GetOne();
        m_InterfaceData = GetInterfaceData();
        parsejson();
    }

    /// <summary>
    /// 退出装修调用
    /// </summary>
    public void Return()
    {
        UnityEngine.Debug.Log("-----------------Return-----------------");
        // Leaving the design module undoes Run: it drops the error listener, stops every running
        // coroutine (loads, uploads, product filling), clears the pending scene load, then asks
        // the native side to exit.
        EventManager.Instance.RemoveListening(EventKey.OnReturnErr);
        this.StopAllCoroutines();
        async = null;
        Bridging.CallIosMethod("ExitUnity", string.Empty);
    }

    /// <summary>
    /// 用原生接口读取照片旋转角度
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public int GetEXIFInfo(string path)
    {
        // Asks the host activity's GetEXIFInfo for the photo's orientation text and maps it by
        // substring tests in the order 90, 180, 270. For example, "180" contains no "90" and
        // returns 180, while text matching none of them, or an empty result when no activity is
        // found, returns 0.
        string Str = string.Empty;
        AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jobj = jcls.GetStatic<AndroidJavaObject>("currentActivity");
        if (jobj != null)
        {
            string jsonstr = jobj.Call<string>("GetEXIFInfo", path);
            Str = jsonstr;
        }
        //1:横向 2:镜像横向 3180 4:镜像180  5:镜像90(270)、6:横向90(270) 7:镜像90、8:横向270(90)
        if (Str.Contains("90"))
            return 90;
        else if (Str.Contains("180"))
            return 180;
        else if (Str.Contains("270"))
            return 270;
        else
            return 0;
    }
    /// <summary>
    /// 获得 WebView返回的Json 数据，并转成Hashtable
    /// </summary>
    public Hashtable GetInterfaceData()
    {
        // Besides returning the decoded launch JSON, it sets sceneIndex from "SceneIndex" and
        // Language from the host's Getlanguage string. Both are parsed with int.Parse, so they
        // must be integer text. With no current activity it logs and returns null, and the two
        // fields keep their values.
        string jsonMenu = string.Empty;
        AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jobj = jcls.GetStatic<AndroidJavaObject>("currentActivity");
        if (jobj != null)
        {
            jsonMenu = jobj.Call<string>("GetInterfaceData");
            UnityEngine.Debug.Log("data From Android, length:" + (jsonMenu ?? string.Empty).Length);
            Hashtable resObj = JsonSerializer.Decode<Hashtable>(jsonMenu);

            sceneIndex = int.Parse(resObj["SceneIndex"].ToString());
            string jsonlanguage = jobj.Call<string>("Getlanguage");
            UnityEngine.Debug.Log("data From Android :" + jsonlanguage);
            Language = int.Parse(jsonlanguage);//设置当前语言
            return resObj;
        }
        UnityEngine.Debug.Log("AndroidJavaObject:null");
        return null;
    }

    /// <summary>
    /// 接受错误时弹出的提示,并且有坑：
    /// 1、不能全部载入界面，无法读取texture
    /// 2、场景内不能载入
    /// </summary>
    /// <param name="obj"></param>
    private void ErrorCodeReturnWarning(object obj)
    {
        // Handler for EventKey.OnReturnErr, registered in Run; obj must be a boxed int. Codes 0
        // and 200 count as success, and any other code shows Panel_Warning under UIRoot and hides
        // the loading image.
        int errCode = (int)obj;
        if (errCode != 0 &&
            errCode != 200)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Panel_Warning"), UIRoot.Instance.transform);
            if (UIRoot.Instance.LoadingImage)
            {
                UIRoot.Instance.LoadingImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 获得当前进度条
    /// </summary>
    public int Loadingpercent { get { return loadingpercent; } set { loadingpercent = value; } }

    /// <summary>
    ///每进行一次装修步骤+10%
    /// </summary>
    public void DoFinish()
    {
        Loadingpercent = Loadingpercent + 80 / ToDoSomethingIndex;
    }

    public void DoFinish(int howmany)
    {
        // Repeats the single-step increment howmany times; zero or a negative count adds nothing.
        for (int i = 0; i < howmany; i++)
        {
            DoFinish();
        }
    }
    /// <summary>
    /// 打开设计模块
    /// </summary>
    public void Run()
    {
        // Disables the escape button until a load path turns it back on: LoadTexture,
        // LoadLocalTexture, the no-photo branch of LoadScene, or the end of a scene load.
        SceneDataController.Instance.escBtn_canuse = false;
        EventManager.Instance.RegisterEvent(EventKey.OnReturnErr, ErrorCodeReturnWarning);
       
        // Restarts the progress bar, since DoFinish only ever adds to it.
        loadingpercent = 0;//初始化为0

        // 植入网络请求回调方法
        _callback += this.InitData;

        // Reads the launch data again, so any edits a previous resume made to m_InterfaceData are
        // dropped before the saved-file check.
        m_InterfaceData = GetInterfaceData();

        // A saved file under the user id means an earlier session can be resumed. The first dialog
        // callback deletes the file and loads fresh data; the second decodes it and loads from it.
        // Both end in LoadScene.
        if(ResourceManager.Instance.CheckFile(m_InterfaceData["uid"].ToString()))
        {
            MessageNoTitle.Show("haslocaldata", "cancle", "sure", UIRoot.Instance.transform,
                () => {
                    ResourceManager.Instance.DeleteFile(m_InterfaceData["uid"].ToString());
                    uselocaldata = false;
                    LoadScene();
                }, () => {
                    uselocaldata = true;
                    string json = ResourceManager.Instance.ReadFile(m_InterfaceData["uid"].ToString());
                    Debug.Log(json);
                    localedata = JsonSerializer.Decode<LocalDataBean>(json);
                    // Resuming always goes through the camera-setting path (sceneIndex 2), with
                    // the saved type, page id and add_type in place of the launch values.
                    sceneIndex = 2;
                    m_InterfaceData["type"] = localedata.type;
                    m_InterfaceData["slide_page_id"] = localedata.slide_page_id;
                    m_InterfaceData["add_type"] = localedata.add_type;
                    LoadScene();
                });
        }
        else
        {
            uselocaldata = false;
            LoadScene();
        }
    }

    /// <summary>
    /// Undoes the two registrations Run makes: the InitData network callback and the OnReturnErr
    /// listener.
    /// </summary>
    public void RemoveEvent()
    {
        _callback -= this.InitData;
        EventManager.Instance.RemoveListening(EventKey.OnReturnErr);
    }

    public void LoadScene()
    {
        // Shows the loading text child, even if inactive, then passes the uid and the token (empty
        // when absent) to the shared Connection before any request is made.
        UIRoot.Instance.LoadingImage.GetComponentInChildren<Text>(true).gameObject.SetActive(true);

        Connection.GetConnection().setUserInfo(m_InterfaceData["uid"].ToString(), string.Empty, string.Empty, string.Empty, m_InterfaceData.ContainsKey("token") ? m_InterfaceData["token"].ToString() : string.Empty);

        if (m_InterfaceData != null)
        {
            // The nested conditionals give an empty string both for a missing key and for a null
            // value; 286–288 use the same pattern.
            slide_page_id = m_InterfaceData.ContainsKey("slide_page_id") == true ? m_InterfaceData["slide_page_id"] == null ? string.Empty : m_InterfaceData["slide_page_id"].ToString() : string.Empty; ;
            type = m_InterfaceData.ContainsKey("type") == true ? m_InterfaceData["type"] == null ? "add" : m_InterfaceData["type"].ToString() : "add";
            user_id = m_InterfaceData["uid"].ToString();

            // "add" and "clone" load an existing setting but must save as a new one, so the page
            // id is cleared; other types such as "update" keep it.
            if (type == "add" || type == "clone")//区分新增和update
            {
                slide_page_id = string.Empty;
            }

            // Maps the load type to the recorded edit operation: "add" gives "create", "clone"
            // gives "redesign", and anything else, for example "update", gives "edit".
            scheme_edit_opt = type == "add" ? "create" : type == "clone" ? "redesign" : "edit";

            if (m_InterfaceData.ContainsKey("record"))
            {
                Hashtable hashrecord = m_InterfaceData.GetHashtable("record");

                scheme_edit_from = hashrecord.ContainsKey("scheme_edit_from") == true ? hashrecord["scheme_edit_from"] == null ? string.Empty : hashrecord["scheme_edit_from"].ToString() : string.Empty;
                scheme_edit_type = hashrecord.ContainsKey("scheme_edit_type") == true ? hashrecord["scheme_edit_type"] == null ? string.Empty : hashrecord["scheme_edit_type"].ToString() : string.Empty;
                is_own = hashrecord.ContainsKey("is_own") == true ? hashrecord["is_own"] == null ? string.Empty : hashrecord["is_own"].ToString() : string.Empty;
            }
            // Photo modes 1 and 3 take precedence; scheme_edit_type is only checked otherwise, and
            // any other type subscribes no recording handlers.
            if (sceneIndex == 1 || sceneIndex == 3)
            {
                OnDesignFinsh += () =>
                {
                    RecordUserOperation("cranberry.magicBox.realPhotos.newAddPro", null);
                };

                OnDesignSave += () =>
                {
                    RecordUserOperation("cranberry.magicBox.realPhotos.cancel", null);
                };

                OnDesignVisit += () =>
                {
                    RecordUserOperation("cranberry.magicBox.realPhotos.visit", null);
                };
            }
            else if (scheme_edit_type == "realscene")//实景模式
            {
                OnDesignSave += () =>
                {
                    RecordUserOperation("cranberry.magicBox.realPhotos.cancel", null);
                };

                OnDesignVisit += () =>
                {
                    RecordUserOperation("cranberry.magicBox.realPhotos.visit", null);
                };
            }
            else if (scheme_edit_type == "template")
            {
                OnDesignSave += () =>
                {
                    RecordUserOperation("cranberry.magicBox.designPro.cancel", null);
                };

                OnDesignVisit += () =>
                {
                    RecordUserOperation("cranberry.magicBox.designPro.visit", null);
                };
            }
        }

        // Photo mode: cameraset_type is preset to "4" (a real-photo type) before any server data
        // exists. TextureBytes carries a local file path; the Hashtable indexer returns null for a
        // missing key, so ?. turns that case into null.
        if (sceneIndex == 1)//自拍
        {
            SceneDataController.Instance.cameraset_type = "4";//如果没有获取第三个机位(script_1.js)传的值则默认为四，没找到script直接在unity录制相片（triple类型和实景类型）
            string texturebytes = m_InterfaceData["TextureBytes"]?.ToString();

            if (texturebytes != null)
            {
                // Counts the photo as one loading step before LoadLocalTexture adds its own step
                // and opens scene 1.
                DoFinish();
                StartCoroutine(LoadLocalTexture(texturebytes));
            }
            else
            {
                // Without a photo path no scene is loaded; only the escape button is re-enabled.
                SceneDataController.Instance.escBtn_canuse = true;
                //载入默认的背景图片
                UnityEngine.Debug.Log("----GetTexturePath is NULL----");
            }
        }
        else if (sceneIndex == 2)//产品
        {
            // Camera-setting mode: cmd and subsmd name the server call, id is the (possibly
            // emptied) launch page id, and add_type is read without a presence check. The reply
            // goes to _callback, which runs InitData.
            if (m_InterfaceData != null)//有外部数据
            {
                Signal sg = new Signal
                {
                    id = m_InterfaceData["slide_page_id"] == null ? string.Empty : m_InterfaceData["slide_page_id"].ToString(),
                    type = this.type,
                    uid = m_InterfaceData["uid"].ToString(),
                    searchChild = string.Empty,
                    searchStyle = string.Empty,
                    page = string.Empty
                   
                };
                sg.cmd = "bcamerasettingmax";
                sg.subsmd = "getCameraSettingbyid";
               
                sg.add_type = m_InterfaceData["add_type"].ToString();
                CreateInterface().getCameraSettingHouseOptionbyid(_callback, sg);
            }
        }

        /*载入产品*/
        else
        {
            // Product mode, for any sceneIndex other than 1 and 2. The uid is a timestamp from
            // ConvertDateTimeInt, and classify is replaced straight away by one of two labels:
            // "家具" when the raw value is "C1", otherwise "装饰物". The scene loads from Init's
            // completion callback.
            if (m_InterfaceData.ContainsKey("product_id") && !string.IsNullOrEmpty(m_InterfaceData["product_id"].ToString()))
            {
                ProductItemData_AR.uid = PacaUtils.ConvertDateTimeInt(System.DateTime.Now);

                ProductItemData_AR.id = m_InterfaceData["product_id"].ToString();
                ProductItemData_AR.type = m_InterfaceData["product_type"].ToString();

                ProductItemData_AR.third_classify = m_InterfaceData["product_third_classify"].ToString();
                ProductItemData_AR.classify = m_InterfaceData["classify"].ToString();
                if (m_InterfaceData["classify"].ToString() == "C1")
                {
                    ProductItemData_AR.classify = "家具";
                }
                else
                {
                    ProductItemData_AR.classify = "装饰物";
                }
                ProductItemData_AR.Init(() =>
                {
                    StartCoroutine(LoadScene(sceneIndex));//打开场景退出按钮
                });
            }

            else
            {
                // Without a product id the scene opens at once with an empty product id.
                ProductItemData_AR.id = string.Empty;
                StartCoroutine(LoadScene(sceneIndex));
            }
        }
    }

    /// <summary>
    /// Runs after Awake has set Instance, loaded translations and read the launch data, so Run
    /// finds them ready.
    /// </summary>
    void Start()
    {
        Run();

        Application.targetFrameRate = 30;
    }

    /// <summary>
    /// Order matters: ConfigCameraData sets cameraset_type and camera_Count, which ConfigPointers
    /// and GetBackgroundPath branch on. ConfigDefultBackground goes last because it starts the
    /// download that opens scene 2.
    /// </summary>
    private void InitData(object obj)
    {
        DoFinish();
        val = NetInterface.val;
        ConfigCameraData();
        ConfigPointers();
        ConfigDefultBackground();
    }

    /// <summary>
    /// 如果没data：输出的产品数据没有加载
    /// </summary>
    private void DownLoadProductsMesh()
    {
    }

    /// <summary>
    /// 配置定位器
    /// </summary>
    private void ConfigPointers()
    {
        //没有获得第三机位，换位人
        if (SceneDataController.Instance.cameraset_type == "1")
        {
            // Type "1" reads the top-level perspective and becomes "3" from here on. Each value is
            // divided by 1000, the server's y becomes Unity z, and bottom becomes every point's
            // height. For example, x "1500", y "-200" and bottom "750" give (1.5, 0.75, -0.2), and
            // top "2400" gives high 2.4.
            SceneDataController.Instance.cameraset_type = "3";//模拟第三机位
            List<Vector3> pointers = new List<Vector3>();
            string bottom = val.GetHashtable("perspective")["bottom"].ToString();
            float f_bottom = float.Parse(bottom) / 1000f;

            string top = val.GetHashtable("perspective")["top"].ToString();
            float f_top = float.Parse(top) / 1000f;
            float high = f_top;
            // The points are taken in key order; with string keys "1" to "4" that is 1, 2, 3, 4,
            // the order AddcamerasettingmaxInterFace writes back as pointers[0..3].
            foreach (var item in new SortedList(val.GetHashtable("perspective").GetHashtable("point")).Keys)
            {
                string x = (string)val.GetHashtable("perspective").GetHashtable("point").GetHashtable(item)["x"];
                string y = (string)val.GetHashtable("perspective").GetHashtable("point").GetHashtable(item)["y"];
                float f_x = float.Parse(x) / 1000f;
                float f_z = float.Parse(y) / 1000f;
                pointers.Add(new Vector3(f_x, f_bottom, f_z));
            }

            SceneDataController.Instance.pointers = pointers;
            SceneDataController.Instance.high = high;//架设高度为图片高度
        }
        else
        {
            // Real-photo types 2, 4 and 6 read the same fields under arlayout, plus an optional
            // proportion that becomes scale (1 when absent). Any other type leaves the pointers,
            // high and scale as they were.
            if (SceneDataController.Instance.cameraset_type == "2" ||
                    SceneDataController.Instance.cameraset_type == "4" || SceneDataController.Instance.cameraset_type == "6")//实景
            {
                List<Vector3> pointers = new List<Vector3>();
                string bottom = val.GetHashtable("arlayout").GetHashtable("perspective")["bottom"].ToString();
                float f_bottom = float.Parse(bottom) / 1000f;

                string top = val.GetHashtable("arlayout").GetHashtable("perspective")["top"].ToString();
                float f_top = float.Parse(top) / 1000f;
                float high = f_top;
                foreach (var item in new SortedList(val.GetHashtable("arlayout").GetHashtable("perspective").GetHashtable("point")).Keys)
                {
                    string x = val.GetHashtable("arlayout").GetHashtable("perspective").GetHashtable("point").GetHashtable(item)["x"].ToString();
                    string y = val.GetHashtable("arlayout").GetHashtable("perspective").GetHashtable("point").GetHashtable(item)["y"].ToString();
                    float f_x = float.Parse(x) / 1000f;
                    float f_z = float.Parse(y) / 1000f;
                    pointers.Add(new Vector3(f_x, f_bottom, f_z));
                }

                if (val.GetHashtable("arlayout").GetHashtable("perspective").ContainsKey("proportion"))
                    SceneDataController.Instance.scale = System.Convert.ToSingle(val.GetHashtable("arlayout").GetHashtable("perspective")["proportion"].ToString());
                else
                    SceneDataController.Instance.scale = 1f;

                SceneDataController.Instance.pointers = pointers;
                SceneDataController.Instance.high = high;//架设高度为图片高度
            }
        }
    }

    /// <summary>
    /// 配置默认的背景
    /// </summary>
    private void ConfigDefultBackground()
    {
        // Rebuilt on every load. Each option's default_selected goes through int.Parse and back,
        // so "002" is stored as "2". The camera value is copied as text without that step.
        dic_Wall_Floor_Curtain.Clear();
        if (val.Contains("house_option") && val.GetHashtable("house_option").Keys.Count > 0)
        {
            // Background choices are only allowed when house_option exists and has at least one
            // entry.
            SceneDataController.Instance.canAdjustBackground = true;
            foreach (string item in val.GetHashtable("house_option").Keys)
            {
                int n = int.Parse(val.GetHashtable("house_option").GetHashtable(item)["default_selected"].ToString());
                string str_n = n.ToString();
                dic_Wall_Floor_Curtain.Add(item, str_n);
            }
        }
        else
        {
            SceneDataController.Instance.canAdjustBackground = false;
        }
        dic_Wall_Floor_Curtain.Add("camera", val.GetHashtable("camerset")["default_camera"].ToString());
        backgroundPath = GetBackgroundPath();

        StartCoroutine(LoadTexture(backgroundPath));//载入默认背景
    }

    /// <summary>
    /// With changeIndex true the new value is kept; with false it is set only while the path is
    /// built and then put back, so callers can preview a path without changing the selection.
    /// </summary>
    public string ChangeBackgroundPath(string key, string val, bool changeIndex=true)
    {
        string last = string.Empty;
        string pth = string.Empty;
        if (changeIndex)
        {
            dic_Wall_Floor_Curtain[key] = val;
            pth = GetBackgroundPath();
        }
        else
        {
            last = dic_Wall_Floor_Curtain[key];
            dic_Wall_Floor_Curtain[key] = val;
            pth = GetBackgroundPath();

            dic_Wall_Floor_Curtain[key] = last;
        }
        return pth;
    }
    public string GetTheNextbackgroundPath()
    {
        // Camera indices are 1-based and wrap forward: with 3 cameras, 1 % 3 + 1 = 2, 2 gives 3,
        // and 3 gives 3 % 3 + 1 = 1. Only a preview; the stored camera is not changed.
        int index = int.Parse(dic_Wall_Floor_Curtain["camera"]);
        int rest = index % camera_Count;
        rest = rest + 1;

        return ChangeBackgroundPath("camera", rest+"", false);
    }

    public string GetTheLastbackgroundPath()
    {
        // Steps back and wraps from 1 to camera_Count: with 3 cameras, 3 gives 2 and 1 gives 0 + 3
        // = 3. Also only a preview.
        int index = int.Parse(dic_Wall_Floor_Curtain["camera"]);

        int last = index;
        last--;
        if (last == 0)
        {
            last += camera_Count;
        }
        return ChangeBackgroundPath("camera", last + "", false);
    }


    /// <summary>
    /// Template types 1 and 3 build a key from the current selections. Each entry becomes
    /// "name-value", the list is sorted and joined with "_". For example, camera 1, floor 2 and
    /// wall 3 give "camera-1_floor-2_wall-3", which is looked up under hard_background for its
    /// filesrc. Real-photo types 2, 4 and 6 use arlayout.filesrc, and any other type returns an
    /// empty string.
    /// </summary>
    private string GetBackgroundPath()
    {
        string pth = string.Empty;
        if (SceneDataController.Instance.cameraset_type == "1" || SceneDataController.Instance.cameraset_type == "3")//模板
        {
            List<string> sign_string = new List<string>();
            foreach (var item in dic_Wall_Floor_Curtain.Keys)
            {
                string si = item + "-" + dic_Wall_Floor_Curtain[item];
                sign_string.Add(si);
            }
            sign_string.Sort();
            string sign = sign_string[0];
            for (int i = 1; i < sign_string.Count; i++)
            {
                sign = sign + "_" + sign_string[i];
            }

            //GetBackgroundPath +key0-1_floor-002_qr-001_wall-003

            pth = val.GetHashtable("camerset").GetHashtable("cache").GetHashtable("hard_background").GetHashtable(sign)["filesrc"].ToString();
            UnityEngine.Debug.Log("---template----GetBackgroundPath:" + pth);
        }
        else if (SceneDataController.Instance.cameraset_type == "2" ||
            SceneDataController.Instance.cameraset_type == "4" || SceneDataController.Instance.cameraset_type == "6")//实景
        {
            pth = val.GetHashtable("arlayout")["filesrc"].ToString();
            UnityEngine.Debug.Log("----realphoto---GetBackgroundPath:" + pth);
        }
        return pth;
    }

    /// <summary>
    /// Sets the camera for a given camera_setting key, doing the same parse as the private
    /// overload. It leaves camera_Count, floor texture, light direction and save name untouched.
    /// Position is divided by 1000 with server y and z swapped. Rotation becomes Euler(90 - x, -z,
    /// -y), so x 90, y 30, z 0 gives (0, 0, -30). Missing or empty clip values default to far 50
    /// and near 0.1; otherwise "20000" gives 20.
    /// </summary>
    public void ConfigCameraData(string camaeraIndex)
    {
        Hashtable current = val.GetHashtable("camerset").GetHashtable("camera_setting").GetHashtable(camaeraIndex);

        float x = float.Parse(current.GetHashtable("position")["x"].ToString()) / 1000;
        float y = float.Parse(current.GetHashtable("position")["y"].ToString()) / 1000;
        float z = float.Parse(current.GetHashtable("position")["z"].ToString()) / 1000;

        float rex = float.Parse(current.GetHashtable("rotation")["x"].ToString());
        float rey = float.Parse(current.GetHashtable("rotation")["y"].ToString());
        float rez = float.Parse(current.GetHashtable("rotation")["z"].ToString());

        SceneDataController.Instance.cameraset_type = val.GetHashtable("camerset")["cameraset_type"].ToString();

        SceneDataController.Instance._id = val.GetHashtable("camerset").GetHashtable("_id")["$id"].ToString();

        float far;
        if (current.ContainsKey("far_clip") && current["far_clip"].ToString() != string.Empty)
        {
            far = float.Parse(current["far_clip"].ToString()) / 1000;
        }
        else
        {
            far = 50;
        }
        float near;
        if (current.ContainsKey("near_clip") && current["near_clip"].ToString() != string.Empty)
        {
            near = float.Parse(current["near_clip"].ToString()) / 1000;
        }
        else
        {
            near = 0.1f;
        }
        SceneDataController.Instance.cameraData = new CameraData
        {
            far = far,
            near = near,
            fov = float.Parse(current["fov"].ToString()),
            position = new Vector3(x, z, y),
            rotation = Quaternion.Euler((90 - rex), -1f * rez, -1f * rey)
        };

    }

    /// <summary>
    /// Called from InitData for default_camera. It also records how many cameras exist and reads
    /// floorTexture and light_direction, which fall back to "board" and "top" when the value is
    /// null, as it is for a missing key.
    /// </summary>
    private void ConfigCameraData()
    {
        string defaultCamera = val.GetHashtable("camerset")["default_camera"].ToString();
        camera_Count = val.GetHashtable("camerset").GetHashtable("camera_setting").Count;
        Hashtable current = val.GetHashtable("camerset").GetHashtable("camera_setting").GetHashtable(defaultCamera);

        float x = float.Parse(current.GetHashtable("position")["x"].ToString()) / 1000;
        float y = float.Parse(current.GetHashtable("position")["y"].ToString()) / 1000;
        float z = float.Parse(current.GetHashtable("position")["z"].ToString()) / 1000;

        float rex = float.Parse(current.GetHashtable("rotation")["x"].ToString());
        float rey = float.Parse(current.GetHashtable("rotation")["y"].ToString());
        float rez = float.Parse(current.GetHashtable("rotation")["z"].ToString());

        if (val.GetHashtable("camerset")["floorTexture"] != null)
        {
            SceneDataController.Instance.floorTexture = val.GetHashtable("camerset")["floorTexture"].ToString();
        }
        else
        {
            SceneDataController.Instance.floorTexture = "board";
        }
        if (val.GetHashtable("camerset")["light_direction"] != null)
        {
            SceneDataController.Instance.light_direction = val.GetHashtable("camerset")["light_direction"].ToString();
        }
        else
        {
            SceneDataController.Instance.light_direction = "top";
        }

        SceneDataController.Instance.cameraset_type = val.GetHashtable("camerset")["cameraset_type"].ToString();

        SceneDataController.Instance._id = val.GetHashtable("camerset").GetHashtable("_id")["$id"].ToString();

        // A clone saves under the setting's name plus the month and day, for example "Room"
        // becomes "Room0315"; an update keeps the name; "add" leaves the save name unchanged.
        if (type == "clone")
        {
            ResourceManager.Instance.saveName = val.GetHashtable("camerset")["name"].ToString() + System.DateTime.Now.ToString("MMdd");
        }
        else if (type == "update")
        {
            ResourceManager.Instance.saveName = val.GetHashtable("camerset")["name"].ToString();
        }
        if (ResourceManager.Instance.CheckFile(m_InterfaceData["uid"].ToString()))
        {
        }


        float far;
        if (current.ContainsKey("far_clip") && current["far_clip"].ToString() != string.Empty)
        {
            far = float.Parse(current["far_clip"].ToString()) / 1000;
        }
        else
        {
            far = 50;
        }
        float near;
        if (current.ContainsKey("near_clip") && current["near_clip"].ToString() != string.Empty)
        {
            near = float.Parse(current["near_clip"].ToString()) / 1000;
        }
        else
        {
            near = 0.1f;
        }
        SceneDataController.Instance.cameraData = new CameraData
        {
            far = far,
            near = near,
            fov = float.Parse(current["fov"].ToString()),
            position = new Vector3(x, z, y),
            rotation = Quaternion.Euler((90 - rex), -1f * rez, -1f * rey)
        };
    }
    /// <summary>
    /// IOS 不支持
    /// 只支持Android
    /// </summary>
    /// <param name="angle"></param>
    public byte[] RotateWithAngle(int angle)
    {
        // Chooses the rotation by rotate_Image, set from EXIF in LoadLocalTexture. Case 0 encodes
        // the current background as it is and returns without replacing the sprite. The other
        // cases build a rotated texture, make it the new background sprite and return it as JPG.
        int width = SceneDataController.Instance.background.texture.width;
        int height = SceneDataController.Instance.background.texture.height;
        Texture2D nt = new Texture2D(height, width);
        switch (rotate_Image)
        {
            case 0://正序返回
                nt = SceneDataController.Instance.background.texture;
                return nt.EncodeToJPG();
            case 90://逆时针90度
                nt = new Texture2D(height, width);
                // Column i of the source becomes row width - i - 1 of a height-by-width texture.
                // For a 4-wide, 3-tall image, column 0 lands in row 3 of the new 3-wide, 4-tall
                // texture.
                for (int i = 0; i < width; i++)//原图是宽
                {
                    Color[] cs = SceneDataController.Instance.background.texture.GetPixels(i, 0, 1, height);
                    nt.SetPixels(0, width - i - 1, height, 1, cs);
                }
                break;
            case 180://逆时针180度
                nt = new Texture2D(width, height);
                // Each row is reversed and moved to the mirrored row height - i - 1, which turns
                // the image by 180 degrees.
                for (int i = 0; i < height; i++)//原图是宽
                {
                    Color[] cs = SceneDataController.Instance.background.texture.GetPixels(0, i, width, 1);
                    Color[] target = new Color[cs.Length];
                    for (int j = 0; j < cs.Length; j++)
                    {
                        target[j] = cs[cs.Length - 1 - j];
                    }
                    nt.SetPixels(0, height - i - 1, width, 1, target);
                }
                break;
            case 270:
                nt = new Texture2D(height, width);
                // Each column is reversed and written to row i, the opposite turn to the 90-degree
                // case.
                for (int i = 0; i < width; i++)//原图是宽
                {
                    Color[] cs = SceneDataController.Instance.background.texture.GetPixels(i, 0, 1, height);
                    Color[] target = new Color[cs.Length];
                    for (int j = 0; j < cs.Length; j++)
                    {
                        target[j] = cs[cs.Length - 1 - j];
                    }
                    nt.SetPixels(0, i, height, 1, target);
                }
                break;
        }
        nt.Apply();
        // Replaces the displayed background with the rotated texture, pivot centred, so later code
        // sees the corrected image.
        SceneDataController.Instance.background = Sprite.Create(nt, new Rect(0, 0, nt.width, nt.height), new Vector2(0.5f, 0.5f));

        byte[] data = nt.EncodeToJPG();//写入相册前将图片变回正常状态

        return data;
    }

    private IEnumerator LoadLocalTexture(string path)
    {
        UnityEngine.Debug.Log("-----LoadLocalTexture begin----" + path);
        string url = "file://" + path;
        WWW localwww = new WWW(url);
        while (!localwww.isDone)
            yield return null;
        if (localwww.error != null)
        {
            UnityEngine.Debug.Log("ERR:" + localwww.error);
        }
        // The EXIF angle is saved here so that a later RotateWithAngle call knows how to turn this
        // photo.
        rotate_Image = GetEXIFInfo(path);

        SceneDataController.Instance.background = Sprite.Create(localwww.texture, new Rect(0, 0, localwww.texture.width, localwww.texture.height), new Vector2(0.5f, 0.5f));

        if (SceneDataController.Instance.dic_Background.ContainsKey(path))
        {
            SceneDataController.Instance.dic_Background[path] = SceneDataController.Instance.background;
        }
        else
        {
            SceneDataController.Instance.dic_Background.Add(path, SceneDataController.Instance.background);
        }
        DoFinish();
        SceneDataController.Instance.escBtn_canuse = true;
        StartCoroutine(LoadScene(1));//自拍场景
    }

    /// <summary>
    /// The URL always uses the screen size, and it doubles as the cache key in dic_Background. A
    /// cached sprite is returned without a request. On a download error Loaded is not called.
    /// </summary>
    public IEnumerator LoadTextureWithPathAndSize(string path, int size, System.Action<Sprite> Loaded)
    {
        string url = this.GetTheHttp(path, new Vector2(Screen.width, Screen.height));

        if (SceneDataController.Instance.dic_Background.ContainsKey(url))
        {
            Loaded?.Invoke(SceneDataController.Instance.dic_Background[url]);
        }
        else
        {
            UnityWebRequest texturewww = UnityWebRequestTexture.GetTexture(url);
            texturewww.timeout = 60;
            yield return texturewww.SendWebRequest();
            if (texturewww.error != null)
            {
                UnityEngine.Debug.Log(texturewww.error);
            }
            else
            {
                Texture2D texture = DownloadHandlerTexture.GetContent(texturewww);
                int twidth = texture.width;
                int thight = texture.height;
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, twidth, thight), new Vector2(0.5f, 0.5f));
                // Checked again after the download because another call for the same URL may have
                // filled the cache while this one waited, and Dictionary.Add would throw on the
                // duplicate.
                if (!SceneDataController.Instance.dic_Background.ContainsKey(url))
                {
                    SceneDataController.Instance.dic_Background.Add(url, sprite);
                }
                Loaded?.Invoke(sprite);
            }
        }
    }

    /// <summary>
    /// 载入线上的默认图片
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadTexture(string path)
    {
        // Downloads the default background at a size scaled from 200 and re-enables the escape
        // button whatever the result. A request error or a null texture shows Panel_Warning and
        // hides the loading image, with no scene load. Success sets the background, counts a step
        // and opens scene 2.
        UnityEngine.Debug.Log("----Load Background Texture------" + path);
        string url = this.GetTheHttp(path, 200);
        UnityWebRequest texturewww = UnityWebRequestTexture.GetTexture(url);
        texturewww.timeout = 60;
        yield return texturewww.SendWebRequest();
        SceneDataController.Instance.escBtn_canuse = true;
        if (texturewww.error != null)
        {
            UnityEngine.Debug.Log(texturewww.error);
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Panel_Warning"), UIRoot.Instance.transform);
            if (UIRoot.Instance.LoadingImage)
            {
                UIRoot.Instance.LoadingImage.gameObject.SetActive(false);
            }
        }
        else
        {
            UnityEngine.Debug.Log("----Load Background Success------" + path);
            Texture2D texture = DownloadHandlerTexture.GetContent(texturewww);
            if (texture == null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Panel_Warning"), UIRoot.Instance.transform);
                if (UIRoot.Instance.LoadingImage)
                {
                    UIRoot.Instance.LoadingImage.gameObject.SetActive(false);
                }
            }
            else
            {
                int twidth = texture.width;
                int thight = texture.height;
                UnityEngine.Debug.Log("----Load Background Success------" + twidth + "  " + thight);
                SceneDataController.Instance.background = Sprite.Create(texture, new Rect(0, 0, twidth, thight), new Vector2(0.5f, 0.5f));

                DoFinish();
                StartCoroutine(LoadScene(2));//载入产品界面
            }
        }
    }

    /// <summary>
    /// Kept so Return can drop the pending load.
    /// </summary>
    public AsyncOperation async = null;

    #region 载入场景线程
    /// <summary>
    /// 异步加载场景
    /// </summary>
    /// <returns>The scene.</returns>
    public IEnumerator LoadScene(int SceneIndex)
    {
        // With allowSceneActivation false, Unity loads the scene only up to activation. The
        // AsyncOperation does not finish until other code sets async.allowSceneActivation to true,
        // so the escape-button line after the yield waits until then.
        UnityEngine.Debug.Log("--------DataManager LoadScene----------" + SceneIndex);
        async = SceneManager.LoadSceneAsync(SceneIndex);

        // 为true时，加载完毕后自动跳转，为false时加载完毕后，不会自动跳转
        async.allowSceneActivation = false;

        //加载完毕
        yield return async;

        SceneDataController.Instance.escBtn_canuse = true;
    }
    #endregion

    /// <summary>
    /// 获得产品的所有可变更颜色
    /// </summary>
    public List<SubMaxFile> LoadSign(string s)
    {
        // Lists the choices of house option s with icon and name, and marks the one whose key
        // equals the current selection string in dic_Wall_Floor_Curtain. Returns null when
        // house_option has no entry for s.
        List<SubMaxFile> result = new List<SubMaxFile>();
        if (val.GetHashtable("house_option").Contains(s))
        {
            Hashtable subMaxFiles = val.GetHashtable("house_option").GetHashtable(s).GetHashtable("sub_max_file");
            string default_selected = dic_Wall_Floor_Curtain[s];
            foreach (string index in subMaxFiles.Keys)
            {
                bool defult = false;
                if (index == default_selected)
                {
                    defult = true;
                }
                string ind = index;

                string icon = subMaxFiles.GetHashtable(index)["icon"] as string;
                string _name = subMaxFiles.GetHashtable(index)["name"] as string;
                result.Add(new SubMaxFile
                {
                    icon = icon,
                    name = _name,
                    index = ind,
                    defult = defult
                });
            }
            return result;
        }
        return null;
    }

    /// <summary>
    /// 上传图片返回方法回调
    /// 无入参接口
    /// </summary>
    /// <param name="_callback"></param>
    public void addUserPhoto(System.Action<object> _callback, float width/*屏幕大小黑色长虚线框所在的宽度*/, float height)
    {
        // Sends the camera setting together with whatever photo record return_photodata holds at
        // call time, and passes the server's reply on to the caller's callback.
        AddcamerasettingmaxInterFace((objdata) =>
        {
            _callback?.Invoke(objdata);
        }, width, height, return_photodata);
    }

    public Hashtable return_photodata = null;

    //图片上传接口
    public void NEWsupload_upload(byte[] bytes, System.Action<System.Collections.Hashtable> NEWsupload_upload_callback)
    {
        // Stops any upload already running, so only the most recent request can call back.
        if (upload_image_ie != null)
        {
            StopCoroutine(upload_image_ie);
        }

        Paca.Lib.PacaLog.Log("upload Image size", 1, bytes.Length);
        Hashtable requestParam = new Hashtable();
        Hashtable jsonVal = new Hashtable();
        string filename = m_InterfaceData["uid"].ToString();
        string trueName = string.Empty;
        // The upload name is the last "_" segment of the photo path, cut at its first "." and
        // given ".JPG". For example, "a_b_photo.png" gives "photo.JPG" and "x_y.z.jpg" gives
        // "y.JPG"; without a photo path it is "AR_DesignPhoto.JPG".
        if (m_InterfaceData.ContainsKey("TextureBytes") && m_InterfaceData["TextureBytes"] != null)
        {
            string[] tempArray = m_InterfaceData["TextureBytes"].ToString().Split('_');
            trueName = tempArray[tempArray.Length - 1];

        }
        else
        {
            trueName = "AR_DesignPhoto.JPG";
        }
        jsonVal["filename"] = "app_pic_user_" + filename;
        jsonVal["moduleid"] = "36";
        trueName = trueName.Split('.')[0] + ".JPG";
        jsonVal["trueName"] = trueName;
        jsonVal["filekey"] = string.Empty;
        requestParam["val"] = jsonVal;
        requestParam["cmd"] = "NEWsupload";
        requestParam["subcmd"] = "upload";

        // The token is read without a presence check, unlike in LoadScene.
        requestParam["token"] = m_InterfaceData["token"].ToString();
        string reqeustForm = JsonSerializer.Encode(requestParam);

        Paca.Lib.PacaLog.Log("upload image form", 1, JsonSerializer.Encode(jsonVal));

        upload_image_ie = INEWsupload_upload(bytes, reqeustForm, NEWsupload_upload_callback);
        StartCoroutine(upload_image_ie);
    }
    public bool uploadfail = false;
    /// <summary>
    /// 图片上传协程
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="input"></param>
    /// <param name="_callback"></param>
    /// <returns></returns>
    IEnumerator INEWsupload_upload(byte[] bytes, string input, System.Action<Hashtable> _callback)
    {
        // Posts the request JSON as field "input" and the image as "uploadfile" to the second
        // configured server address, waiting one frame at a time. uploadfail is reset first, so it
        // reflects only this attempt; a network error shows the warning and sets it without
        // calling back.
        uploadfail = false;
        WWWForm upload = new WWWForm();
        upload.AddField("input", input);
        upload.AddBinaryData("uploadfile", bytes);
        WWW getRequest = new WWW(Paca.Global.GlobalData.GetOne().getServerAddress()[1], upload);
        while (!getRequest.isDone)
            yield return null;
        if (getRequest.error != null)
        {
            print(getRequest.error);
            WarningMessage.Show(getLanguageValue("failedupload"), UIRoot.Instance.transform);
            uploadfail = true;
        }
        else
        {
            Paca.Lib.PacaLog.Log("upload image finish", 1, getRequest.text);
            Msg objmsg = JsonSerializer.Decode<Msg>(getRequest.text);

            // A server error code, like a network error, shows the warning and sets uploadfail
            // with no callback.
            if (objmsg.err != 200)
            {
                WarningMessage.Show(getLanguageValue("failedupload"), UIRoot.Instance.transform);
                uploadfail = true;
            }
            else
            {
                // Only a 200 reply calls back, handing over the message's val table.
                _callback?.Invoke(objmsg.val);
            }
        }
    }

    /// <summary>
    /// 同步相片
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="_callback"></param>
    public void Bcamerasettingmax_addUserPhoto(string filename, System.Action<Hashtable> _callback)
    {
        // Binds an uploaded file to this user under the current cameraset_type; the request goes
        // to the Connection server address in the coroutine below.
        Hashtable requestParam = new Hashtable();
        Hashtable jsonVal = new Hashtable();
        jsonVal["cameraset_type"] = SceneDataController.Instance.cameraset_type;
        jsonVal["user_id"] = user_id;
        jsonVal["filename"] = filename;
        requestParam["val"] = jsonVal;
        requestParam["cmd"] = "bcamerasettingmax";
        requestParam["subcmd"] = "addUserPhoto";
        requestParam["token"] = m_InterfaceData["token"].ToString();
        string reqeustForm = JsonSerializer.Encode(requestParam);

        Paca.Lib.PacaLog.Log("addUserPhoto interface", 1, JsonSerializer.Encode(jsonVal));

        StartCoroutine(IBcamerasettingmax_addUserPhoto(reqeustForm, _callback));
    }

    /// <summary>
    /// 相片绑定数据
    /// </summary>
    /// <param name="input"></param>
    /// <param name="_callback"></param>
    /// <returns></returns>
    private IEnumerator IBcamerasettingmax_addUserPhoto(string input, System.Action<Hashtable> _callback)
    {
        // On success the new record's id becomes SceneDataController._id and slide_page_id is
        // cleared before the callback. Network and server errors both show the warning and set
        // uploadfail; server errors are also logged with their code and message.
        WWWForm upload = new WWWForm();
        upload.AddField("input", input);

        WWW getRequest = new WWW(Connection.GetConnection().serveraddress, upload);
        while (!getRequest.isDone)
            yield return null;
        if (getRequest.error != null)
        {
            print(getRequest.error);
            WarningMessage.Show(getLanguageValue("failedupload"), UIRoot.Instance.transform);
            uploadfail = true;
        }
        else
        {
            Msg objmsg = JsonSerializer.Decode<Msg>(getRequest.text);
            if (objmsg.err == 200)
            {
                Paca.Lib.PacaLog.Log("addUserPhoto interface finish", 1, getRequest.text);
                SceneDataController.Instance._id = (objmsg.val as Hashtable).GetHashtable("id")["$id"].ToString();
                slide_page_id = string.Empty;
                _callback?.Invoke(objmsg.val);
            }
            else
            {
                WarningMessage.Show(getLanguageValue("failedupload"), UIRoot.Instance.transform);
                uploadfail = true;

                Paca.Lib.PacaLog.LogError("addUserPhoto interface finish err", 1,
                "errCode:" + objmsg.err + " - errmsg:" + objmsg.errmsg);
            }
        }
    }

    /// <summary>
    /// 新增相片方法
    /// </summary>
    /// <param name="_callback"></param>
    public void AddcamerasettingmaxInterFace(System.Action<object> _callback, float width, float height, Hashtable pic_val)
    {
        // Converts scene state back to server units. near and far are multiplied by 1000, the
        // reverse of ConfigCameraData's division, and position and rotation go through
        // CameraSettingData's conversions. Rotation x is sent as 90 - euler.x, undoing 90 - rex;
        // for example, server x 80 loads as 10 and goes back as 80.
        SceneDataController sdc = SceneDataController.Instance;
        Hashtable requestParam = new Hashtable();
        requestParam["user_id"] = user_id;
        requestParam["width"] = width;//横向长度
        requestParam["height"] = height;//纵向长度
        Hashtable cameraData = new Hashtable();
        cameraData["fov"] = sdc.cameraData.fov;

        cameraData["near"] = sdc.cameraData.near * 1000;
        cameraData["far"] = sdc.cameraData.far * 1000;
        //机位原点坐标
        cameraData["position"] = CameraSettingData.Instace.ConvertPositionL2R(sdc.cameraData.position);
        //输出角度
        Vector3 cameraEular = sdc.cameraData.rotation.eulerAngles;
        cameraData["rotation"] = CameraSettingData.Instace.ConvertRotaionL2R(new Vector3(90 - cameraEular.x, cameraEular.y, cameraEular.z));

        requestParam["camera"] = cameraData;

        Hashtable perspective = new Hashtable();//透视矩阵

        perspective["proportion"] = sdc.scale;

        Hashtable position = new Hashtable();
        position["x"] = 0;
        position["y"] = 0;
        position["z"] = 0;

        perspective["position"] = position;//架设点的坐标

        //架设点的偏转为zero 旋转 bug
        if (SceneDataController.Instance.cameraset_type != "6")
        {
            Hashtable rotation = new Hashtable();
            rotation["x"] = 0;
            rotation["y"] = MeshController.Instance.g1.transform.root.eulerAngles.y * -1;
            rotation["z"] = 0;
            perspective["rotation"] = rotation;//架设点的旋转角度
        }
        else
        {
            Hashtable rotation = new Hashtable();
            rotation["x"] = 0;
            rotation["y"] = 0;
            rotation["z"] = 0;
            perspective["rotation"] = rotation;//架设点的旋转角度
        }

        Hashtable point = new Hashtable();
        Hashtable point1 = new Hashtable();
        // Needs at least four pointers. Each one's x and z are multiplied by 1000 and written as
        // keys "1" to "4", matching the key order ConfigPointers read them in.
        point1["x"] = sdc.pointers[0].x * 1000;
        point1["y"] = sdc.pointers[0].z * 1000;
        point["1"] = point1;
        Hashtable point2 = new Hashtable();
        point2["x"] = sdc.pointers[1].x * 1000;
        point2["y"] = sdc.pointers[1].z * 1000;
        point["2"] = point2;
        Hashtable point3 = new Hashtable();
        point3["x"] = sdc.pointers[2].x * 1000;
        point3["y"] = sdc.pointers[2].z * 1000;
        point["3"] = point3;
        Hashtable point4 = new Hashtable();
        point4["x"] = sdc.pointers[3].x * 1000;
        point4["y"] = sdc.pointers[3].z * 1000;
        point["4"] = point4;

        perspective["point"] = point; //桌面坐标点
        // top comes from high and bottom from the first pointer's height, both multiplied by 1000,
        // the reverse of ConfigPointers.
        perspective["top"] = sdc.high * 1000;//框图的高度
        perspective["bottom"] = sdc.pointers[0].y * 1000;//桌面高度

        requestParam["perspective"] = perspective;
        // pic_val must hold an id with a "$id" entry and a filename; for addUserPhoto it is
        // return_photodata.
        requestParam["user_photo"] = pic_val.GetHashtable("id")["$id"].ToString();
        requestParam["filename"] = pic_val["filename"].ToString();
        requestParam["cameraset_type"] = SceneDataController.Instance.cameraset_type;
        // The first callback is empty; the caller's _callback is passed as the second.
        this.CreateInterface().Addcamerasettingmax(requestParam, (obj) => { }, _callback);
    }

    /// <summary>
    /// The upload coroutine now running, kept so NEWsupload_upload can stop it before starting
    /// another.
    /// </summary>
    IEnumerator upload_image_ie = null;

    /// <summary>
    /// IEperfectCameraSettingData waits until both flags are true before each product, so outside
    /// code can hold the queue by setting ItemFinish false.
    /// </summary>
    public bool ItemFinish { get => itemFinish; set => itemFinish = value; }
    public bool Finish { get => finish; set => finish = value; }

    public bool itemFinish = true;
    public bool finish = true;

    /// <summary>
    /// Rotation in degrees (0, 90, 180 or 270) from GetEXIFInfo, read by RotateWithAngle.
    /// </summary>
    public int rotate_Image = 0;

    /// <summary>
    /// Starts filling every product in CameraSettingData.LoginProductData;
    /// OnCameraSettingDataFinish fires once the last one is done.
    /// </summary>
    public void perfectCameraSettingData()
    {
        StartCoroutine(IEperfectCameraSettingData());
    }
    /// <summary>
    /// The product whose request is open. The reply callbacks write into it instead of the loop
    /// variable; the Finish gate keeps only one request open, so it is always the current item.
    /// </summary>
    ProductItemData temp_productItemData;
    public float f = 0f;
    private float f1;
    private float f2;
    /// <summary>
    /// Works through the products one at a time. It waits on both flags, sets Finish false, and
    /// sends a request by type: "sku" uses getWebSkuInfo with the id, "spu" uses getarobj with id
    /// and order. Each reply adds OBJFILE entries and a size, then sets Finish true. A second wait
    /// holds the loop until that happens.
    /// </summary>
    IEnumerator IEperfectCameraSettingData()
    {
        foreach (ProductItemData item in CameraSettingData.Instace.LoginProductData)
        {
            while (!Finish || !ItemFinish)
            {
                yield return null;
            }
            Finish = false;
            temp_productItemData = item;
            if (item.type == "sku")
            {
                CreateInterface().getWebSkuInfo((onj) =>
                {
                },
                (onj) =>
                {
                    Hashtable obj_files = ((Hashtable)onj).GetHashtable("obj_files");
                    // A reply without obj_files (or a failed request, whose reply is empty) leaves
                    // the product without files, and the loop goes on to the next one.
                    if (obj_files == null)
                    {
                        Finish = true;
                        return;
                    }
                    foreach (var i in obj_files.Keys)
                    {
                        // Only Hashtable values describe files; other values under obj_files are
                        // skipped.
                        if (obj_files[i].GetType() == typeof(Hashtable))
                        {
                            Hashtable target = (Hashtable)obj_files[i];
                            OBJFILE oBJFILE = new OBJFILE(target);
                            temp_productItemData.OBJFILES.Add(oBJFILE);
                        }
                    }
                    /*读取size*/
                    Hashtable size = ((Hashtable)onj).GetHashtable("size");
                    // An empty size value counts as 0; the size is stored and marked Sku_Spu only
                    // when at least one part is non-zero.
                    var tx = string.IsNullOrEmpty(size["x"].ToString()) ? 0f : System.Convert.ToSingle(size["x"]);
                    var ty = string.IsNullOrEmpty(size["y"].ToString()) ? 0f : System.Convert.ToSingle(size["y"]);
                    var tz = string.IsNullOrEmpty(size["z"].ToString()) ? 0f : System.Convert.ToSingle(size["z"]);
                    Vector3 TargetSize = new Vector3(tx, ty, tz);
                    if (TargetSize != Vector3.zero)
                    {
                        temp_productItemData.Size = TargetSize;
                        temp_productItemData.Sizetype = SizeType.Sku_Spu;
                    }

                    Finish = true;
                }, item.id);
            }
            else if (item.type == "spu")
            {
                CreateInterface().getarobj((obj) =>
                {
                },
                (obj) => {
                    Hashtable platforms = ((Hashtable)obj).GetHashtable("platforms");
                    if (platforms == null)
                    {
                        Finish = true;
                        return;
                    }
                    foreach (var i in platforms.Keys)
                    {
                        if (platforms[i].GetType() == typeof(Hashtable))
                        {
                            Hashtable target = (Hashtable)platforms[i];

                            // Each platform that has a "units" table adds one OBJFILE per unit;
                            // platforms without units add nothing.
                            if (target.ContainsKey("units"))
                            {
                                Hashtable units = target.GetHashtable("units");
                                foreach (var ITEM in units.Keys)
                                {
                                    OBJFILE oBJFILE = new OBJFILE((units.GetHashtable(ITEM)));
                                    temp_productItemData.OBJFILES.Add(oBJFILE);
                                }
                            }
                        }
                    }
                    /*读取size*/
                    Hashtable size = ((Hashtable)obj).GetHashtable("size");
                    // spu sizes are converted directly, with no empty-string check as in the sku
                    // branch.
                    var tx = System.Convert.ToSingle(size["x"]);
                    var ty = System.Convert.ToSingle(size["y"]);
                    var tz = System.Convert.ToSingle(size["z"]);
                    Vector3 TargetSize = new Vector3(tx, ty, tz);
                    if (TargetSize != Vector3.zero)
                    {
                        temp_productItemData.Size = new Vector3(tx, ty, tz);
                        temp_productItemData.Sizetype = SizeType.Sku_Spu;
                    }
                    Finish = true;
                }, item.id, item.order);
            }
            else
            {
                // No request is made for any other type, so the product keeps no files.
                Finish = true;
            }

            while (!Finish || !ItemFinish)
            {
                yield return null;
            }
            // Floating products (productsType 2) get a height unless data was resumed locally,
            // rounded after dividing by scale. For example, model z 1500, first pointer y 0.75,
            // size z 300 and scale 1 give 150 - 75 - 30 = 45.
            if (item.productsType == 2 && !uselocaldata) // 悬浮类型
                item.High = Mathf.RoundToInt((item.model_Position.z/10f-SceneDataController.Instance.pointers[0].y*100 - item.Size.z/10f)/SceneDataController.Instance.scale);
        }

        // Cleared after the call, so each registration runs once.
        if (OnCameraSettingDataFinish != null)
        {
            OnCameraSettingDataFinish();
            OnCameraSettingDataFinish = null;
        }
    }

    /// <summary>
    /// 按高度来
    /// </summary>
    /// <param name="path"></param>
    /// <param name="size"></param>
    /// <returns></returns>
    public string GetTheHttp(string path, int size)
    {
        // The block id defaults to "2"; a path containing "Newcache" uses its second "_" segment
        // instead, so "Newcache_7_x.jpg" gives "7". The size is scaled with integer math as size *
        // Screen.width / 2048 and capped at 2000. For example, 200 on a 1080-wide screen gives
        // 216000 / 2048 = 105.
        string requestT = "2";

        if (path.Contains("Newcache"))
        {
            requestT = path.Split('_')[1];
        }
        string tempHttp = loadingHttp.Replace("***", requestT);
        size = size * Screen.width / 2048;
        size = size > 2000 ? 2000 : size;
        return tempHttp + path + "/size/" + size;
    }
    /// <summary>
    /// 按两个维度来
    /// </summary>
    /// <param name="path"></param>
    /// <param name="width_height"></param>
    /// <returns></returns>
    public string GetTheHttp(string path, Vector2 width_height)
    {
        // Same block-id rule; the height and width are appended as floats, for example
        // "/height/1080/width/1920" on a 1920 by 1080 screen.
        string requestT = "2";

        if (path.Contains("Newcache"))
        {
            requestT = path.Split('_')[1];
        }
        string tempHttp = loadingHttp.Replace("***", requestT);
        return tempHttp + path + "/height/" + width_height.y + "/width/" + width_height.x;
    }
    /// <summary>
    /// 不加大小
    /// 目前针对背景图使用
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public string GetTheHttp(string path)
    {
        // Same block-id rule, with no size suffix.
        string requestT = "2";

        if (path.Contains("Newcache"))
        {
            requestT = path.Split('_')[1];
        }
        string tempHttp = loadingHttp.Replace("***", requestT);
        return tempHttp + path;
    }

    /// <summary>
    /// 生成PNG图片压缩包
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public byte[] ConvertPicture(Texture2D t)
    {
        // Encodes the texture's pixels as PNG bytes; the texture must be readable.
        return t.EncodeToPNG();
    }

    #region record记录用户操作 改用打点上传
    /// <summary>
    /// Sends one item with the tag, user id and entry point. Its data carries a timestamp and the
    /// edit fields LoadScene filled, and the session is empty. It is sent with brand and key
    /// through a new Interface, with no reply callback.
    /// </summary>
    public void RecordUserOperation(string tag, System.Action<object> _callback)
    {
        Hashtable requestParam = new Hashtable();
        requestParam["brand"] = brand;
        requestParam["key"] = key;
        Hashtable mainItemTable = new Hashtable();
        mainItemTable["tag"] = tag;
        mainItemTable["userid"] = user_id;
        mainItemTable["enter"] = enter;
        mainItemTable["session"] = string.Empty;

        Hashtable jsonDataTable = new Hashtable();
        string time = Paca.Utils.PacaUtils.ConvertDateTimeInt(System.DateTime.Now).ToString();
        jsonDataTable["time"] = time;
        jsonDataTable["enter"] = enter;
        jsonDataTable["lower_platform"] = lower_platform;
        jsonDataTable["is_own"] = is_own;
        jsonDataTable["scheme_edit_type"] = scheme_edit_type;
        jsonDataTable["scheme_edit_channel"] = scheme_edit_channel;
        jsonDataTable["scheme_edit_from"] = scheme_edit_from;
        jsonDataTable["scheme_edit_opt"] = scheme_edit_opt;

        mainItemTable["data"] = jsonDataTable;
        List<Hashtable> itemlist = new List<Hashtable>();
        itemlist.Add(mainItemTable);
        requestParam["items"] = itemlist;
        this.CreateInterface().RecordUserOperation(requestParam, null);

    }

    #endregion

    #region 翻译
    /// <summary>
    /// Null or empty keys give an empty string, and unknown keys give "err". Known keys index their
    /// list with Language, which must be 0, 1 or 2.
    /// </summary>
    public string getLanguageValue(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return string.Empty; ;
        }
        if (DicTranslate.ContainsKey(key))
        {
            return DicTranslate[key][Language];
        }
        return "err";
    }

    /// <summary>
    /// Reads the "TranslateFile" text asset from Resources. Each top-level key must map to a table
    /// with "en" and "zh" entries, stored as [key, en, zh]; the table is cleared first, so each
    /// call rebuilds it.
    /// </summary>
    private void parsejson()
    {
        UnityEngine.Debug.Log("-------------parsejson--------------");
        DicTranslate.Clear();
        //文件必须是带后缀【*.json】
        string fileData = Resources.Load<TextAsset>("TranslateFile").text;

        Hashtable hashtable = JsonSerializer.Decode<Hashtable>(fileData);
        foreach (string key in hashtable.Keys)
        {
            DicTranslate.Add(key, new List<string> { key, ((Hashtable)hashtable[key])["en"].ToString(), ((Hashtable)hashtable[key])["zh"].ToString() });
        }
    }
    #endregion

    #region 测试用

    /// <summary>
    /// Adds a TestAPI entry to the component's context menu in the Inspector, which logs in through
    /// a new Interface.
    /// </summary>
    [ContextMenu("TestAPI")]
    public void TestAPI()
    {
        CreateInterface().Login();
    }

    #endregion

}
