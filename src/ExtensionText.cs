/*
 * Fills a Text with the value for its key from DataManager each time the object is enabled.
 */
using UnityEngine.UI;
using UnityEngine;

public class ExtensionText : MonoBehaviour
{
    public string key;
    Text text;
    private void Awake()
    {
        text = this.GetComponent<Text>();
    }
    
    private void OnEnable()
    {
        // Because this runs in OnEnable, an object that is enabled again shows the current value.
        if (DataManager.Instance && !string.IsNullOrEmpty(key))
        {
            text.text=DataManager.Instance.getLanguageValue(key);
        }
    }
    // Use this for initialization
    void Start()
    {

       
    }

    // Update is called once per frame
    private void Update()
    {
       
    }

}
