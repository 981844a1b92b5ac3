/*
 * Sets an Image's sprite once, in Awake, from a Resources path made of path and key, loading a
 * variant that depends on the language.
 */
using UnityEngine.UI;
using UnityEngine;

public class ExtensionImage : MonoBehaviour
{

    private Image image;
    private int language;
    public string key;
    public string path = string.Empty;
    private void Awake()
    {
        image = this.GetComponent<Image>();
        language = DataManager.Instance.Language;

        // An empty key leaves the sprite as it is.
        if (!string.IsNullOrEmpty(key))
        {
            path = path + key;
            // For example, path "UI/" and key "btn" give "UI/btn". Language 1 loads "UI/btn-en",
            // and any other value loads the plain path.
            switch (language)
            {
                case 0:

                    image.sprite = Resources.Load<Sprite>(path);
                    break;
                case 1:
                    image.sprite = Resources.Load<Sprite>(path + "-en");
                    break;
                default:
                    image.sprite = Resources.Load<Sprite>(path);
                    break;
                    
                    

            }

        }

    }

    // Update is called once per frame
    private void Update()
    {

    }

    private void OnEnable()
    {

    }
}
