/*
 * Colours a button's image and label together: one shared highlight colour when selected,
 * otherwise a white image with a separate fixed label colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductBaseButton : MonoBehaviour {

    public Text lname;
    public Image limage;
	public void SetStatus(bool selected)
    {
        if (selected)
        {
            limage.color = new Color(83f/255, 168f/255, 1f);
            lname.color = new Color(83f / 255, 168f / 255, 1f);
        }
        else
        {
            limage.color = Color.white;
            lname.color = new Color(50f/255, 50f / 255, 50f / 255);
        }
    }
}
