/*
 * Drives one picker column of a ScrollRect. RInit lays out one item per value from MinValue to
 * MaxValue, plus a spare item, and SetValue moves the content so its y equals (value − MinValue) ×
 * item height. After a drag ends, Update waits for the inertia to slow, rounds the position to the
 * nearest item and reports the new value through OnValueChange with flag 1. It then eases the
 * content onto that item. Owners change MinValue or MaxValue, set NeedChange and call RInit to
 * rebuild.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class MScrollRect : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public bool NeedChange;
    
    /// <summary>
    /// Receives the value, this column and a flag: 0 after RInit, 1 after a snap. Its return value
    /// is ignored here.
    /// </summary>
    public Func<int, MScrollRect, int, int> OnValueChange;
    
    public ScrollRectType scrollRectType;
    
    public GameObject mItemPrefab;
    public ScrollRect mScrollRect;
    public RectTransform mContainerTrans;
    
    private float MoveToCenterSpeed = 10;
    
    
    public int MinValue;
    public int MaxValue;
    int currentValue;
    public int CurrentValue
    {
        get { return currentValue; }
    }
    float tempPostionY = 0;
    float tempSizeY;
    
    float tempSize;

    List<RectTransform> childs = new List<RectTransform>();


    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        // Get the height of each child.
        tempSizeY = mItemPrefab.GetComponent<RectTransform>().sizeDelta.y;
        tempPostionY = 0;
    }
    
    public void RInit()
    {

        // Get the height of each child.
        tempSizeY = mItemPrefab.GetComponent<RectTransform>().sizeDelta.y;
        // Height starts one item high and grows per item, so Min 0 and Max 12 give 14 items and 15
        // item heights of content.
        tempSize = tempSizeY;

        for (int i = MinValue; i <= MaxValue + 1; i++)
        {
            tempSize += tempSizeY;
            tempPostionY -= tempSizeY;
            RectTransform tmp = null;
            // Reuses pooled children by index and instantiates only when the pool is short.
            if (childs.Count > (i - MinValue))
            {
                childs[i - MinValue].gameObject.SetActive(true);
                tmp = childs[i - MinValue];
            }
            else
            {
                GameObject obj = GameObject.Instantiate(mItemPrefab, Vector3.zero, Quaternion.identity, mContainerTrans);
                tmp = obj.GetComponent<RectTransform>();
                childs.Add(tmp);
            }

            tmp.SetAsLastSibling();
            tmp.localPosition = new Vector3(0, tempPostionY);
            tmp.GetComponent<MScrollItem>().setParentScroll(this).Value = (i > MaxValue) ? (-1) : i;
        }

        // Index MaxValue − MinValue + 1 is the spare item. It is hidden along with leftovers from
        // a wider range, while its space stays in the content height.
        for (int i = (MaxValue - MinValue) + 1; i < childs.Count; i++)
        {
            childs[i].gameObject.SetActive(false);
        }
        mContainerTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,tempSize);
        SetValue(CurrentValue);
        tempSize = 0;
        tempPostionY = 0;

        NeedChange = false;
        if (OnValueChange != null)
            OnValueChange(CurrentValue, this, 0);
    }
    public void SetValue(int value)
    {
        currentValue = value;

        float tempForValue = (CurrentValue - MinValue) * tempSizeY;
        mContainerTrans.localPosition = new Vector3(0, tempForValue);
    }

    /// <summary>
    /// Only refreshed while moving, so the first frame after a release measures speed against where
    /// the previous snap ended.
    /// </summary>
    private Vector3 mLastFrameContainerPos = Vector3.zero;

    void Update()
    {
        if ( _ismoving)
        {
            // This is the speed in units per second; the snap's Lerp rate stays MoveToCenterSpeed.
            float speed =  Mathf.Abs((mContainerTrans.anchoredPosition3D - mLastFrameContainerPos).y) / Time.deltaTime;
            // When scrolling has nearly stopped, snap to the nearest item.
            if (!_isCentering && speed < 20.0f)
            {
                mScrollRect.StopMovement();
                GetTargetPos();
                if (OnValueChange != null)
                    OnValueChange(CurrentValue, this, 1);

                _isCentering = true; // The target is computed only once per snap.
            }
            if (_isCentering)
            {
                _tempPos = mContainerTrans.localPosition;
                _tempPos.y = Mathf.Lerp(mContainerTrans.localPosition.y, _targetPos,
                    MoveToCenterSpeed * Time.deltaTime);
                mContainerTrans.localPosition = _tempPos;
                if (Math.Abs(mContainerTrans.localPosition.y - _targetPos) < 0.01f)
                {
                    _ismoving = false;
                    _isCentering = false;
                }
            }

            // Holds the last content position for the next Update.
            mLastFrameContainerPos = mContainerTrans.anchoredPosition3D;
        }
    }

    private Vector2 _tempPos;
    private float _targetPos;
    private bool _isCentering;
    private bool _ismoving = false;

    void GetTargetPos()
    {
        // Example with height 40: y 130 leaves 10 and snaps to 120, value MinValue + 3; y 150
        // leaves 30 and snaps to 160. A negative y gives a negative remainder and rounds toward
        // zero.
        float m = mContainerTrans.localPosition.y % tempSizeY;
        if (m < tempSizeY / 2)
        {
            _targetPos = mContainerTrans.localPosition.y - m;
        }
        else
        {
            _targetPos = mContainerTrans.localPosition.y + (tempSizeY - m);
        }

        currentValue = MinValue + (int)(_targetPos / tempSizeY);
    }


    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        _ismoving = false;
        _isCentering = false;
    }


    public virtual void OnEndDrag(PointerEventData eventData)
    {
        _ismoving = true;
        _isCentering = false;

    }

    /// <summary>
    /// Empty; required by IDragHandler.
    /// </summary>
    public virtual void OnDrag(PointerEventData eventData)
    {
       
    }
}
