using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls for placing a product; the toggle shows whether placement is currently possible.
/// </summary>
public class ButtonPanelTwo : MonoBehaviour
{
    public MToggle Toggle_Place;
    public UnityEngine.UI.Button Button_Place;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
