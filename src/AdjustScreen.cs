/*
 * Prepares the photo view from the captured background. Awake sets the default floor texture and
 * light direction, shows SceneDataController's background sprite, applies the stored rotation and
 * builds a default save name from a localized prefix plus the month and day. HandlerPhoto then
 * rotates and scales the image, letterboxes the main camera through FitViewport and picks the
 * field of view from the image's aspect ratio.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdjustScreen : MonoBehaviour
{
    public Image background;

    private void Awake()
    {
        SceneDataController.Instance.floorTexture = "board";
        SceneDataController.Instance.light_direction = "top";
        background.sprite = SceneDataController.Instance.background;
        HandlerPhoto(DataManager.Instance.rotate_Image);
        ResourceManager.Instance.saveName = DataManager.Instance.getLanguageValue("realscenedesign") + DateTime.Now.ToString("MMdd");
        DataManager.Instance.return_photodata = null;
    }

    public void HandlerPhoto(int angle)
    {
        var customAngle = angle;

        // Only one wrap is applied, so -90 becomes 270 and 450 becomes 90. An angle that still
        // isn't 0, 90, 180 or 270 matches no case and keeps the sprite-rect ratio for _2dSize.
        if (customAngle < 0)
        {
            customAngle += 360;
        }
        else if (customAngle >= 360)
        {
            customAngle -= 360;
        }
        DataManager.Instance.rotate_Image = customAngle;

        int height = SceneDataController.Instance.background.texture.height;
        int width = SceneDataController.Instance.background.texture.width;
        // _2dSize is the aspect ratio times 100, truncated: 1920 by 1080 gives 177, and 1080 by
        // 1920 gives 56.
        int _2dSize = (int)(background.sprite.rect.size.x / background.sprite.rect.size.y * 100);
        switch (customAngle)
        {
            case 0:
                {
                    FitViewport(width, height);
                    background.transform.localEulerAngles = new Vector3(0, 0, 0);
                    background.transform.localScale = Vector3.one;
                    _2dSize = (int)(width * 1f / height * 100);
                }
                break;
            case 90:
                {
                    // Quarter turns swap width and height for the viewport and the ratio, and
                    // scale the image by width/height in x and height/width in y; a 1920 by 960
                    // picture gets 2 and 0.5.
                    FitViewport(height, width);
                    background.transform.localEulerAngles = new Vector3(0, 0, 270);
                    background.transform.localScale = new Vector3(width * 1f / (height * 1f), height * 1f / (width * 1f), 1);
                    _2dSize = (int)(height * 1f / width * 100);

                    break;
                }
            case 180:
                {
                    FitViewport(width, height);
                    background.transform.localEulerAngles = new Vector3(0, 0, 180);
                    background.transform.localScale = Vector3.one;
                    _2dSize = (int)(width * 1f / height * 100);
                    break;
                }
            case 270:
                {
                    FitViewport(height, width);
                    background.transform.localEulerAngles = new Vector3(0, 0, 90);
                    background.transform.localScale = new Vector3(width * 1f / (height * 1f), height * 1f / (width * 1f), 1);
                    _2dSize = (int)(height * 1f / width * 100);
                    break;
                }
        }

        Debug.Log("size:" + _2dSize);
        int set_Fog = 47;
        // Each listed ratio picks a fixed field of view, and any other ratio, such as 133, gets
        // 47; a 1920 by 1080 photo at 0 degrees gives 177 and so 36.
        switch (_2dSize)
        {
            case 75:
                set_Fog = 75;
                break;
            case 177:
                set_Fog = 36;
                break;
            case 56:
                set_Fog = 91;
                break;
            case 100:
                set_Fog = 60;
                break;
            case 200:
                set_Fog = 32;
                break;
            case 50:
                set_Fog = 98;
                break;
            default:
                set_Fog = 47;
                break;
        }
        Camera.main.fieldOfView = set_Fog;
    }

    /// <summary>
    /// Centres the viewport at 90 percent of the screen along the tighter axis. A 16:9 image (1.78)
    /// on a 4:3 screen (1.33) takes the first branch: width 0.9, height about 0.675 and y about
    /// 0.16.
    /// </summary>
    public void FitViewport(int width, int height)
    {
        float videoproportion = width * 1.0f / height;

        float screenproportion = (float)Screen.width / Screen.height;

        if (videoproportion >= screenproportion)
        {
            //拉伸高度
            Camera.main.rect = new Rect(0.05f, (1 - 0.9f * screenproportion / videoproportion) / 2f, 0.9f, 0.9f * (screenproportion / videoproportion));
        }
        if (videoproportion < screenproportion)
        {
            //拉伸宽度
            Camera.main.rect = new Rect((1 - 0.9f * videoproportion / screenproportion) / 2, 0.05f, 0.9f * (videoproportion / screenproportion), 0.9f);
        }
    }
}
