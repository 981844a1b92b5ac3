using UnityEngine;
using System;
public class MCamera : MonoBehaviour
{
    public Camera OnlayBackground;

    private void Awake()
    {
        OnlayBackground = transform.Find("Camera").GetComponent<Camera>();
    }
    //拍照截图
    public Texture2D TackPicture()
    {
        string time = System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");

        // The active render texture is kept so it can be restored after the capture; otherwise the
        // captured frame stays visible after the screenshot.
        RenderTexture lastActive = RenderTexture.active;  //把RT先保存下来，不然详情页截图卡顿后还可看见截取的图片

        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 16);   //获取RenderTexture贴图

        // Pointing the main camera at rt makes the following Render() write into rt instead of the
        // screen.
        Camera.main.targetTexture = rt;   //获取相机将看到的东西写入rt贴图中

        Camera.main.Render();  //执行渲染

        // ReadPixels copies from whatever render texture is active, so rt must be made active
        // first.
        RenderTexture.active = rt;

        Texture2D png = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);  //创建供拷贝的png

        // The Texture2D has the same screen size as rt, so this copies the whole frame from its
        // origin.
        png.ReadPixels(new Rect(0, 0, png.width, png.height), 0, 0);  //拷贝像素信息到png上

        png.Apply();

        string picpath = ResourceManager.Instance.localPath + time + ".JPG";  //存储路径
        string dcim = Application.persistentDataPath.Substring(0, Application.persistentDataPath.IndexOf("Android")) + "DCIM/MagicBox";
        if (!System.IO.Directory.Exists(dcim))  //存储路径不存在，新建路径
        {
            System.IO.Directory.CreateDirectory(dcim);
        }

        // The file path is rebuilt from the part of persistentDataPath before "Android", so the
        // picture is saved under DCIM/MagicBox of that storage root.
        picpath = dcim + "/" + time + ".JPG";
        Debug.Log(picpath);
        Debug.Log("BELBENEX");
        System.IO.File.WriteAllBytes(picpath, png.EncodeToJPG());  //写入JPG图片文件
        // The saved render texture is restored and the camera target cleared so the camera draws
        // to the screen again; the capture's render texture is then released.
        RenderTexture.active = lastActive;  //重新设置RT，恢复截屏前的画面
        Camera.main.targetTexture = null;
        Destroy(rt);
        Bridging.CallIosMethod("SavePhoto", picpath);
        return png;
    }


    #region 截图到背景         带有背景
    /// <summary>
    /// Renders through the background camera, which is switched on only for this capture, and
    /// returns the frame both as a texture and as JPG bytes through the ref argument.
    /// </summary>
    public Texture2D TackPictureBackGround(ref byte[] TackPictureBytes)
    {
        Debug.Log(OnlayBackground);
        OnlayBackground.gameObject.SetActive(true);
        // Takes the first AfterDepthTexture command buffer of this object's camera; there must be
        // at least one, or the index throws.
        OnlayBackground.AddCommandBuffer(UnityEngine.Rendering.CameraEvent.AfterDepthTexture, GetComponent<Camera>().GetCommandBuffers(UnityEngine.Rendering.CameraEvent.AfterDepthTexture)[0]);

        RenderTexture lastActive = RenderTexture.active;  //把RT先保存下来，不然详情页截图卡顿后还可看见截取的图片

        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 16);   //获取RenderTexture贴图

        OnlayBackground.targetTexture = rt;  //背景相机

        OnlayBackground.Render();  //执行渲染

        RenderTexture.active = rt;

        Texture2D png = new Texture2D(Screen.width, Screen.height);  //创建供拷贝的png

        png.ReadPixels(new Rect(0, 0, png.width, png.height), 0, 0);  //拷贝像素信息到png上

        png.Apply();
        // The background camera and the active render texture are set back, and the capture's
        // render texture released.
        OnlayBackground.targetTexture = null;
        RenderTexture.active = lastActive;
        Destroy(rt);
        OnlayBackground.gameObject.SetActive(false);
        Debug.Log(OnlayBackground);
        TackPictureBytes = png.EncodeToJPG();
        return png;
    }
    #endregion
}
