/*
 * Makes a one-shot click catcher: Show instantiates the background prefab under a parent,
 * AddCallback collects actions, and the first pointer click runs them and then destroys the
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
public class PropertyControllerClick : MonoBehaviour, IPointerClickHandler
{
    private Action action;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (action != null)
        {
            action();
        }
        Destroy(gameObject);
    }
    public static PropertyControllerClick Show(Transform parent)
    {
        PropertyControllerClick controller = Instantiate(Resources.Load<PropertyControllerClick>("Prefabs/Panel_BackgroundClick"));
        controller.transform.SetParent(parent, false);
        return controller;
    }
    public void AddCallback(Action _action)
    {
        // The actions are chained with +=, so all of them run, in the order they were added.
        action += _action;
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
