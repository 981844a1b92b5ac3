/*
 * Subscribes DataManager.Instance.Return to the click event of the Button on the same object when
 * the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReturnButtonClickedEvent:MonoBehaviour
{
    private Button m_Button;
    void Start()
    {
        m_Button = GetComponent<Button>();
        m_Button.onClick.AddListener(DataManager.Instance.Return);
    }
    void Update()
    {
        
    }
}
