/*
 * Each frame, Update polls the keyboard: L calls FlashOn, which passes the start color, end color
 * and frequency fields to ho.FlashingOn, and K calls FlashOff, which calls ho.FlashingOff.
 */
using UnityEngine;

public class ProductsFlashingController : HighlightingController {
    public Color flashingStartColor = Color.blue;
    public Color flashingEndColor = Color.cyan;
    public float flashingFrequency = 2.0f;

    // Use this for initialization
    void Start () {
		
	}

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            FlashOn();
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            FlashOff();
        }
    }

    void FlashOn ()
    {
        ho.FlashingOn(flashingStartColor, flashingEndColor, flashingFrequency);
    }
    void FlashOff()
    {
        ho.FlashingOff();
    }
}
