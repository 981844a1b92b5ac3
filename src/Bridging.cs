/*
 * Dispatches string-named commands from Unity code through the static CallIosMethod, logging each
 * call first. "ExitUnity" resets shared state held by SceneDataController, ResourceManager,
 * DataManager and ProductPanelData, then calls Finish on the current Android activity. "SavePhoto"
 * passes data to the activity's showAlbumPhoto. Every path returns "OK".
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// 专门处理Unity和iOS通信的类
/// </summary>
public class Bridging : MonoBehaviour
{
    /// <summary>
    /// 这里一定要填 __Internal
    /// </summary>
    /// <param name="Method">iOS里面的那个方法的名称</param>
    /// <param name="data">那个方法的参数 如果不需要参数就填null</param>
    /// <returns></returns>
    [DllImport("__Internal", EntryPoint = "UnityCallIOS")]
    private static extern string UnityCallIOS(string Method, string data);
    /// <summary>
    /// 调用iOS方法
    /// </summary>
    /// <param name="method">报保留方法</param>
    /// <param name="data">参数</param>
    /// <returns></returns>
    public static string CallIosMethod(string method, string data)
    {
        Debug.Log("------------CallIosMethod-------------" + method + "  " + data);
        
        // The singletons are reset before Finish is called; index_dropdown goes back to 0, the
        // room-type index that MessageInput.Show restores and that MessageInput writes back on
        // cancel or confirm.
        if (method == "ExitUnity")
        {
			//退出时将之前的记录全部清零
			SceneDataController.Instance.scale = 1.0f;
			ResourceManager.Instance.saveName = string.Empty;
			ResourceManager.Instance.index_dropdown = 0;//下拉选中的房间类型
			DataManager.Instance.OnDesignFinsh = null;
			DataManager.Instance.OnDesignSave = null;
			DataManager.Instance.OnDesignVisit = null;
			DataManager.Instance.val = null;
            ProductPanelData.Instance.CleanWhenExit();
            SceneDataController.Instance.pointers.Clear();
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//com.unity3d.player.UnityPlayer指定的包名和类，以及固定语法
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");//固定语法，获取Android的Activity，然后就可以调用Android里所有方法
            jo.Call("Finish");

            return "OK";
        }
        if (method == "SavePhoto")
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//com.unity3d.player.UnityPlayer指定的包名和类，以及固定语法
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");//固定语法，获取Android的Activity，然后就可以调用Android里所有方法
            // data is passed unchanged as the only argument to showAlbumPhoto.
            jo.Call("showAlbumPhoto", data);
            return "OK";
        }

        // Unknown method names are only logged and still return "OK", so callers cannot tell them
        // apart from handled ones.
        return "OK";

    }
}
