/*
 * Shows download progress by setting TipImage.fillAmount, which Unity clamps to the 0–1 range.
 */
using UnityEngine;
using UnityEngine.UI;


public class DownLoadTip : MonoBehaviour
{
    public Image TipImage;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetValue(float value)
    {
        TipImage.fillAmount = value;
    }
}
