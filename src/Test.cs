/*
 * Cycles an Image on this object through a sprite list with the left and right arrow keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    public int index = 0;
    public List<Sprite> sprites;
    public Image texture;
    // Start is called before the first frame update
    void Start()
    {
        // Start needs at least one sprite. It takes the Image from this object, replacing any
        // inspector value.
        texture = GetComponent<Image>();
        texture.sprite = sprites[0];
        index = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        {
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                // Right arrow lets index grow without bound, and TestAPI wraps it with a modulo.
                index += 1;
                TestAPI();
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                index -= 1;

                // Left arrow wraps only from -1: with 3 sprites, index 0 becomes -1 and then 2.
                if (index < 0)
                {
                    index = sprites.Count - 1;
                }

                TestAPI();
            }
        }
    }

    public void TestAPI()
    {
        texture.sprite = sprites[index % sprites.Count];
    }
}
