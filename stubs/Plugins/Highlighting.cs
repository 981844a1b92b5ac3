// Stand-in for the Highlighting System plug-in (HighlightableObject, HighlightingController): holds highlight state, draws nothing.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    public bool constantly, flashing;
    public Color constantColor = Color.white, flashingStartColor = Color.white, flashingEndColor = Color.white;
    public float flashingFrequency = 2f;

    public void ConstantOn(Color color) { constantColor = color; constantly = true; }
    public void ConstantOff() { constantly = false; }
    public void FlashingOn(Color color1, Color color2, float freq)
    {
        flashingStartColor = color1; flashingEndColor = color2; flashingFrequency = freq; flashing = true;
    }
    public void FlashingOff() { flashing = false; }
    /// <summary>
    /// Does nothing here; the plug-in re-collects the object's renderers and materials.
    /// </summary>
    public void ReinitMaterials() { }
}

public class HighlightingController : MonoBehaviour
{
    protected HighlightableObject ho;

    protected void Awake()
    {
        ho = gameObject.AddComponent<HighlightableObject>();
    }
}
