/*
 * Keeps a static reference to the instance set in Awake. It starts the next step either by loading
 * the scene named by an enum member's StringValue, or by calling DataManager.Instance.Run after
 * one frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingController:MonoBehaviour {    
    public static  LoadingController Instance;
    void Awake() {
        LoadingController.Instance = this;
    }
    public void SwitchScene(string _index) {
        StartCoroutine(GoToScene(_index));
    }
    public void SwitchToScene(MScene scene)
    {
        SceneManager.LoadScene(StringEnum.GetStringValue(scene));
    }
    IEnumerator GoToScene(string _index)
    {        
        yield return null;     
        DataManager.Instance.Run();
    }
    
}
