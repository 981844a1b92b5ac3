/*
 * Turns press and release on the height slider's handle area into HighControllerSlider state. A
 * press runs the pointer-down callbacks, shows the arrows and records the starting height, and
 * sets down, which lets FixedUpdate scroll the window. A release hides the arrows and builds a
 * HighChangedBehaviour holding the old and new heights. Its callbacks write a height either into
 * the slider, when the product is still selected, or through ProductsController.SetHigh.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HighSliderPointDownUp :MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{


    public HighControllerSlider highControllerSlider;
    public void OnPointerDown(PointerEventData eventData)
    {
        if (highControllerSlider.pointdownAction != null) highControllerSlider.pointdownAction();
        if (highControllerSlider.showArrows)
        {
            highControllerSlider.Image_Down.gameObject.SetActive(true);
            highControllerSlider.Image_Up.gameObject.SetActive(true);
        }

        // Saved so the release can pair the pre-drag height with the final one.
        oldval = highControllerSlider._Value;
        highControllerSlider.down = true;
    }
    int oldval;
    public void OnPointerUp(PointerEventData eventData)
    {
        if (highControllerSlider.pointupAction != null) highControllerSlider.pointupAction();
        if (highControllerSlider.showArrows)
        {
            highControllerSlider.Image_Down.gameObject.SetActive(false);
            highControllerSlider.Image_Up.gameObject.SetActive(false);

        }
        // down is true only after a press on this component, so a release without a matching press
        // builds nothing.
        if (highControllerSlider.down)
        {
            HighChangedBehaviour highChanged = new HighChangedBehaviour();
            highChanged.Init(ProductsController.Instance.CurrentProduct, oldval, highControllerSlider._Value,
                (obj, _oldhigh, _newhigh) =>
                {
                    // The first callback applies the old height and the second the new one. This
                    // goes through the slider only if that product is still the selected one.
                    if (obj == ProductsController.Instance.CurrentProduct) highControllerSlider.SetSliderValue(_oldhigh); else ProductsController.Instance.SetHigh(obj, _oldhigh);
                },
                (obj, _oldhigh, _newhigh) =>
                {
                    if (obj == ProductsController.Instance.CurrentProduct) highControllerSlider.SetSliderValue(_newhigh); else ProductsController.Instance.SetHigh(obj, _newhigh);
                });
        }

        highControllerSlider.down = false;
    }

    // Use this for initialization
    void Start()
    {
        // Overwrites any inspector value with the HighControllerSlider on the parent.
        highControllerSlider = transform.parent.GetComponent<HighControllerSlider>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
