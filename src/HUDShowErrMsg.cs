/*
 * An error popup that shows a message and then destroys itself. Init sets the text and the delay,
 * and Start later schedules the removal.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDShowErrMsg : MonoBehaviour
{
    private Text Err_text;
    private RectTransform Background_rect;
    private float delay_time;
    private void Awake()
    {
        
    }

    private void Start()
    {
        Invoke("DestroySelfDelay", delay_time);
    }
    private void SetHeight()
    {
        Background_rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Err_text.rectTransform.rect.height+Screen.height*0.05f);
        Err_text.enabled = true;
    }
    private void DestroySelfDelay()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// This must run before Start, because Start reads delay_time when it calls Invoke.
    /// </summary>
    public void Init(string ErrMsg,float delay)
    {
        Background_rect = transform as RectTransform;
        Err_text = GetComponentInChildren<Text>();
        Err_text.text = ErrMsg;
        
        delay_time = delay;
    }
}
