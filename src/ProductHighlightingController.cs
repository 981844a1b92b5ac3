using UnityEngine;

// The selection outline of a placed product: a HighlightingToggle that the product prefab leaves off at start.
public class ProductHighlightingController : HighlightingToggle
{
    public void HighlightingOn()
    {
        TrunOn();
    }

    public void HighlightingOff()
    {
        TrunOff();
    }

    // Re-reads the product's renderers after new model parts were added under it.
    public void ResetHighliting()
    {
        ho.ReinitMaterials();
    }
}
