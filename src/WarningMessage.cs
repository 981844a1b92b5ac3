/*
 * Shows a text popup. Show loads the prefab from Resources and fills the private settings. Init
 * then places the popup and schedules DestroySelf, which runs the optional callback before
 * removing the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class WarningMessage : MonoBehaviour
{
    public Vector3 _position;
    public Text Text_Contont;

    /// <summary>
    /// 设置回调事件
    /// </summary>
    Action _callback;
    /// <summary>
    /// 设置自动销毁
    /// </summary>
    bool _isDestroy = true;
    /// <summary>
    /// 设置销毁时间
    /// </summary>
    float _destroyTime = 1f;

    public void Init()
    {
        // Init runs after Show has set the parent, so this position is relative to that parent.
        transform.localPosition = _position;
        Text_Contont = transform.Find("Text_Contont").GetComponent<Text>();
        // When isDestroy is false, nothing here removes the popup and the callback never runs.
        if (_isDestroy)
        {
            Invoke("DestroySelf", _destroyTime);
        }
    }

    /// <summary>
    /// The fields are set before Init because Init reads the position and destroy settings. The
    /// text is written after Init because Init is what finds Text_Contont.
    /// </summary>
    public static WarningMessage Show(string contont, Transform parent, Vector3 positon = default(Vector3), bool isDestroy = true, float destroyTime = 1f, Action action = null)
    {
        var warningMessage = Instantiate(Resources.Load<WarningMessage>("Prefabs/Common/WarningMessage"));
        warningMessage.transform.SetParent(parent);
        warningMessage._isDestroy = isDestroy;
        warningMessage._destroyTime = destroyTime;
        warningMessage._callback = action;
        warningMessage._position = positon;
        warningMessage.Init();
        warningMessage.Text_Contont.text = contont;

        return warningMessage;
    }

    private void DestroySelf()
    {
        if (_callback != null)
        {
            _callback();
        }
        Destroy(gameObject);
    }
}
