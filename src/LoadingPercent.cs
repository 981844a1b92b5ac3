/*
 * Shows loading progress as a percentage in a Text and a Slider, rising by at most one per frame.
 * Until DataManager publishes an AsyncOperation the display follows DataManager.Loadingpercent;
 * after that it follows the operation's progress. At 100 it resets the shared state and lets the
 * scene activate.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingPercent : MonoBehaviour
{
    private Text text;
    public Slider slider;
    AsyncOperation async;
    public int curProgressVaule = 0;
    float cur, f;
    void Start()
    {
        text = GetComponent<Text>();            
    }

    void Update()
    {
        int progressVaule = 0;
        if(async == null)
        {
            progressVaule = DataManager.Instance.Loadingpercent;
            if (curProgressVaule < progressVaule)
            {
                curProgressVaule += 1;
            }
            text.text = curProgressVaule + "%";
            slider.value = curProgressVaule;
            async = DataManager.Instance.async;
            return;
        }
        // The target rises only when progress is ahead of the shown value: with 40 shown and
        // progress 0.6 the target becomes 60, and the display moves to 41 this frame.
        if(async.progress < 0.9f&& async.progress> curProgressVaule / 100f)
        {         
            progressVaule = (int)(async.progress * 100);
        }
        else if(async.progress >=0.9f)
        {
            progressVaule = 100;
        }
        if (curProgressVaule < progressVaule)
        {
            curProgressVaule += 1;
        }
        text.text = curProgressVaule +"%";
        slider.value = curProgressVaule;
        if (curProgressVaule == 100)
        {
            DataManager.Instance.Loadingpercent = 0;
            EventManager.Instance.RemoveListening(EventKey.OnReturnErr);
            async.allowSceneActivation = true;
            // Clearing the shared operation means other readers, such as the Loading component,
            // see no operation afterwards.
            DataManager.Instance.async = null;
        }
    }
}
