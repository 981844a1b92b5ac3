using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buttons shown in the End state after a snapshot.
/// </summary>
public class ButtonPanelFour : MonoBehaviour
{
    public Button Button_AddProduct;
    public Button Button_Save;
    public Button Button_Save_Select;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
