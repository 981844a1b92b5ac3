using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

 
/// <summary>
/// Turns one slider drag into a single old/new pair. Pressing the pointer on this object records
/// the slider's value, and releasing the left mouse button passes that value and the current one to
/// valChangedAction.
/// </summary>
public class SliderChangedBase : MonoBehaviour, IPointerDownHandler
{
    public bool down = false;

    public Slider slider;
    public int oldval;




    public Action<int, int> valChangedAction;


    public void OnPointerDown(PointerEventData eventData)
    {
        down = true;

        // Values are truncated to int. Pressing at 3.7 stores 3, and releasing at 8.2 reports (3,
        // 8).
        oldval = (int)this.slider.value;
    }

    void Start()
    {
        // The slider is looked up two levels up the hierarchy, so this component must sit on a
        // grandchild of the Slider.
        this.slider = transform.parent.parent.GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only a left mouse release is checked, and only after a press on this object has set
        // down.
        if (down && Input.GetMouseButtonUp(0))
        {
            down = false;

            // The callback fires even when the old and new values are equal.
            if (valChangedAction != null)
            {
                valChangedAction(oldval, (int)this.slider.value);
            }
        }
    }



}
