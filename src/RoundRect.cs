using UnityEngine;
using UnityEngine.UI;

public class RoundRect : MonoBehaviour
{
    Material _material;
    Image _image;
    public int renderQueue;

    public float _RoundRadius = 0;
    public float _Aspect = 0;
    // Use this for initialization
    void Start()
    {
        SetRadius();
    }

    [ContextMenu("TCBTESST")]
    public void SetRadius()
    {
        // The first call makes the material and later calls reuse it; color and aspect are set to
        // the values at call time.
        if (_material == null)
            _material = new Material(Shader.Find("Common/RoundMask"));
        _image = GetComponent<Image>();

        _image.material = _material;
        _material.SetColor("_Color", _image.color);
        RectTransform trans = this.gameObject.GetComponent<RectTransform>();
        // Height over width, e.g. 50 by 200 gives 0.25.
        _Aspect = trans.rect.size.y / trans.rect.size.x;
        _material.SetFloat("_Aspect", _Aspect);
        _material.SetFloat("_RoundRadius", _RoundRadius);
    }
}
