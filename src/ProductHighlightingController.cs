using UnityEngine;

// The selection outline of a placed product, over the highlighting plug-in.
public class ProductHighlightingController : MonoBehaviour
{
    public Color highlightColor = Color.cyan;
    HighlightableObject ho;
    bool on;

    void Awake()
    {
        ho = GetComponent<HighlightableObject>();
        if (ho == null)
            ho = gameObject.AddComponent<HighlightableObject>();
    }

    public void HighlightingOn()
    {
        on = true;
        ho.ConstantOn(highlightColor);
    }

    public void HighlightingOff()
    {
        on = false;
        ho.ConstantOff();
    }

    // Re-applies the current state after new model parts were added under the product.
    public void ResetHighliting()
    {
        ho.ConstantOff();
        if (on)
            ho.ConstantOn(highlightColor);
    }
}
