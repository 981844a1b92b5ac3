using UnityEngine;
using UnityEngine.UI;

public partial class StepTwoEventsController : MonoBehaviour
{
    public Button button_Return;
    public Button button_Over;
    public RectTransform arrow;
    /// <summary>
    /// meshController is never assigned here.
    /// </summary>
    MeshController meshController;

    // Use this for initialization
    void Start()
    {
        button_Return.onClick.AddListener(Return);
        // Over is declared below.
        button_Over.onClick.AddListener(Over);
    }

    private void Return()
    {

    }

    // Step two is done: box editing resumes, as after the other steps, and its panel closes.
    public void Over()
    {
        MeshController.Instance.b = true;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
