using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buttons shown when no product is being placed.
/// </summary>
public class ButtonPanelOne : MonoBehaviour
{
    public Button Button_AddProduct;
    public Button Button_TakePicture;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
