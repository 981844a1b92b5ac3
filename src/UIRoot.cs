/*
 * Keeps scene-wide UI references reachable through a static Instance, and sends changes of one
 * boolean flag to listeners.
 */
using UnityEngine.UI;
using System;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance;

    public Transform Top;
    public Transform Center;
    public Image Image;
    public Transform LoadingImage;
    public event Action<bool> xuanfuAnNiu_Show;
    private bool xuanfuAnNiuShow = true;
    public bool XuanfuAnNiuShow
    {
        get
        {
            return xuanfuAnNiuShow;
        }
        // Every set raises xuanfuAnNiu_Show with the new value, even when it equals the old one.
        // With no subscribers, only the field changes.
        set
        {
            xuanfuAnNiuShow = value;
            //默认值为true
            if (xuanfuAnNiu_Show != null)
            {
                xuanfuAnNiu_Show(xuanfuAnNiuShow);
            }
        }
    }

    void Awake()
    {
        // The last UIRoot to run Awake replaces any earlier Instance.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
