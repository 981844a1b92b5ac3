/*
 * Wraps a ScrollRect to report when a drag reaches the bottom and whether the content has passed a
 * threshold, and it stacks the content's children vertically. A drag sets a moved flag, and the
 * next value change at the bottom calls OnScrollEnd once; the callback's return decides whether it
 * can fire again. ChangeContont runs in Awake and on request, offsetting each child by the heights
 * of the children before it and sizing the content to their sum.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MScrollView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public System.Func<ScrollRect, bool> OnScrollEnd;

    public float limit;

    public System.Action<bool> OnScrollOverLimit;
    public bool Enable = true;
    /// <summary>
    /// When false, ChangeContont does nothing.
    /// </summary>
    public bool needCalcult = true;
    ScrollRect scrollRect;
    private bool _ismoved;
    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();

        // scrollRect was set on the line before, so the null guard passes if a ScrollRect is on
        // this object.
        ChangeContont();
    }

    private void Start()
    {
        scrollRect.onValueChanged.AddListener((Vector2 value) => {
            OnValueChange(value);
        });
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        _ismoved = true;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
    }

    void OnValueChange(Vector2 value)
    {
        // y is the vertical normalized position, where 0 is the bottom.
        if (_ismoved && value.y <= 0)
        {
            if (Enable)
            {
                Enable = false;
                // Enable is cleared before the callback. With no OnScrollEnd it stays false and
                // _ismoved stays set, and a callback returning false blocks later calls until
                // Enable is set again from outside.
                if (OnScrollEnd != null)
                {
                    Enable = OnScrollEnd(scrollRect);
                    _ismoved = false;
                }
            }
        }
        if(OnScrollOverLimit!=null)
        {
            // Runs on every value change, drag or not, and passes true while the content's local y
            // is at or above limit.
            OnScrollOverLimit(scrollRect.content.localPosition.y >= limit);
        }
    }


    public void ChangeContont()
    {
        if (!needCalcult)
            return;
        if (scrollRect == null)
            return;
        float alltemp = 0;
        for (int i = 0; i < scrollRect.content.transform.childCount; i++)
        {
            var _child = scrollRect.content.transform.GetChild(i).GetComponent<RectTransform>();
            // The offset is added to the child's current position rather than assigned, so each
            // call shifts children again.
            _child.localPosition = _child.localPosition + new Vector3(0, alltemp * -1, 0);
            // Every child must have a BaseScroolViewItem, since its height is read directly.
            alltemp += scrollRect.content.transform.GetChild(i).GetComponent<BaseScroolViewItem>().height;
        }

        scrollRect.content.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollRect.content.GetComponent<RectTransform>().sizeDelta.x, alltemp);
    }
}
