/*
 * Slides a panel between shown and hidden from a Toggle: the toggle swaps which of two icons is
 * enabled, and each frame the RectTransform eases a fifth of the way toward y 0 when open or y
 * 1456 when closed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ExpandedView : MonoBehaviour
{
    public RectTransform rect;
    public Image image_kai, image_guan;
    bool open = true;
    void Start()
    {
        GetComponent<Toggle>().onValueChanged.AddListener((arg0) =>
        {
            open = arg0;
            image_guan.enabled = arg0;
            image_kai.enabled = !arg0;
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (open == true)
        {
            if (rect.localPosition.y != 0)
            {
                rect.localPosition = Vector3.Lerp(rect.localPosition, new Vector3(0, 0, 0), 0.2f);
                // Snaps once close, so the ease actually ends.
                if (rect.localPosition.y < 0.1f)
                {
                    rect.localPosition = new Vector3(0, 0, 0);
                }
            }
        }
        if (open == false)
        {
            if (rect.localPosition.y != 1456)
            {
                rect.localPosition = Vector3.Lerp(rect.localPosition, new Vector3(0, 1456, 0), 0.2f);
                if (rect.localPosition.y > 1450)
                {
                    rect.localPosition = new Vector3(0, 1456, 0);
                }
            }
        }
    }
}
