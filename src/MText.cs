/*
 * Copies the size of this object's Text rect onto another object's RectTransform when
 * SetEffectObjectSize is called after Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MText : MonoBehaviour
{
    public GameObject widthChangeEffectObject;//要改变宽度的组件

    Text text;
    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
    }

    public void SetEffectObjectSize()
    {
        widthChangeEffectObject.GetComponent<RectTransform>().sizeDelta = text.GetComponent<RectTransform>().sizeDelta;
    }
}
