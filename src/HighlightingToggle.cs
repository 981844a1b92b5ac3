/*
 * Attaches a HighlightableObject in Awake and keeps a constant highlight on while enabled when
 * OnAtbegin is set, turning it off on disable.
 */
using UnityEngine;

public class HighlightingToggle : MonoBehaviour {
    protected HighlightableObject ho;
    public Color _Color=Color.green;
    public bool OnAtbegin = true;
    void Awake()
    {
        ho = gameObject.AddComponent<HighlightableObject>();
       
      

    }
   
    void OnEnable() 
    {
        if (OnAtbegin) 
        {
            Debug.Log("ssss");
            ho.ConstantOn(_Color);
        }

    }
   
    void OnDisable() 
    {
        ho.ConstantOff();
    }
    /// <summary>
    /// Both TrunOn overloads show a constant highlight, one with _Color and the other with the
    /// colour passed in.
    /// </summary>
    public void TrunOn() 
    {
        ho.ConstantOn(_Color);

    }
    public void TrunOn(Color color) 
    {
        ho.ConstantOn(color);
    }
    public void TrunOff() 
    {

        ho.ConstantOff();

    }
}
