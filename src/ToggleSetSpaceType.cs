using UnityEngine;
using UnityEngine.UI;

public partial class ToggleSetSpaceType : MonoBehaviour
{
    public Vector3 v_1, v_2, v_3, v_4;
    Toggle _toggle;

    RectTransform _rect;

    /// <summary>
    /// Room height this preset applies. It also sets downlight scale as _high/2.8.
    /// </summary>
    public float _high;

    // Use this for initialization
    void Start()
    {
        _toggle = GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(ToggleValueChanged);
        _rect = transform as RectTransform;
        // The toggle applies its initial state at start, so a preset that starts on rebuilds the
        // box at launch.
        ToggleValueChanged(_toggle.isOn);
    }

    private void ToggleValueChanged(bool arg0)
    {
        if (arg0)
        {
			MeshController.Instance.high = _high;
            SceneDataController.Instance.scale = _high / 2.8f;
            // The floor corners v_1..v_4 are this preset's fields, declared at the top. The outline
            // lines are rebuilt after the meshes so they match the new box.
            MeshController.Instance.CreateNewTypeBox(v_1, v_2, v_3, v_4, _high);
			MeshController.Instance.g1.GetComponent<BoxLineRenderer>().CreateLine();
			MeshController.Instance.g2.GetComponent<BoxLineRenderer>().CreateLine();
			MeshController.Instance.g3.GetComponent<BoxLineRenderer>().CreateLine();
			MeshController.Instance.g4.GetComponent<BoxLineRenderer>().CreateLine();
			MeshController.Instance.g5.GetComponent<BoxLineRenderer>().CreateLine();
            _toggle.graphic.transform.GetChild(0).GetComponent<Image>().enabled = true;
            // The selected preset is drawn larger (276x226) than unselected ones (241x198).
            _rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 276);
            _rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 226);
        }
        else
        {
            _toggle.graphic.transform.GetChild(0).GetComponent<Image>().enabled = false;
            _rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 241);
            _rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 198);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


}
