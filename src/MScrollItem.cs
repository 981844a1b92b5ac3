/*
 * Shows one numeric entry of a scroll list in a Text label, with a unit suffix chosen from the
 * owning MScrollRect's scrollRectType. setParentScroll must run before Value is set, because the
 * setter reads mParentScroll.
 */
using UnityEngine;
using UnityEngine.UI;

public class MScrollItem : MonoBehaviour
{
    public MScrollRect mParentScroll;
    public Text t_value;
    private int value=0;

    public int Value
    {
        get {
            return value;
        }
        set
        {
            this.value = value;
            string str = string.Empty;
            // Types outside the four cases leave str empty, so the label shows the bare number.
            switch (mParentScroll.scrollRectType)
            {

                case ScrollRectType.Main_M:
                    str = " m";
                    break;
                case ScrollRectType.Assistant_CM:
                    str = " cm";
                    break;
                case ScrollRectType.Main_INFT:
                    str = " ft";
                    break;
                case ScrollRectType.Assistant_INCH:
                    str = " in";
                    break;
                default:
                    break;
            } 
            // With an Assistant_CM parent, 170 reads "170 cm", while any negative value blanks the
            // label.
            t_value.text = value >= 0 ? value + str : string.Empty;
        }
    }

    public MScrollItem setParentScroll(MScrollRect mScrollRect)
    {
        mParentScroll = mScrollRect;
        return this;
    }

	void Start () 
    {
	
	}
	
	public void Update () 
    {
	
	}
}
