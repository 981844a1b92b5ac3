using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turning on landscape autorotation here changes screen orientation for the whole app, not just
/// this panel.
/// </summary>
public class ButtonPanelThree : MonoBehaviour
{
    public Button button_Introduction;
    public Button button_Replace;
    public Button button_Copy;
    public Button button_Delete;

    // Use this for initialization
    void Start()
    {
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
