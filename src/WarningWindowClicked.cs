/*
 * Forwards a pointer click on this window to subscribers of OnBackImageClicked, then destroys the
 * window.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WarningWindowClicked : MonoBehaviour, IPointerClickHandler
{
    public event Action OnBackImageClicked;
    public Text warning_text;


    public void OnPointerClick(PointerEventData eventData)
    {
        // With no subscribers, a click does nothing and the window stays open.
        if (OnBackImageClicked != null)
        {
            OnBackImageClicked();
            Destroy(gameObject);
        }

    }

    void Start()
    {

    }

    void Update()
    {

    }
}
