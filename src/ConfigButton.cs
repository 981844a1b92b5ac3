/*
 * Option button that loads a background image when its toggle turns on. It builds a URL from
 * house_option and index, then reuses a sprite cached in dic_Background under that URL or
 * downloads it in LoadTexture while a loading view shows. Assigning S passes the sprite and IDname
 * to the action subscribers. Turning the toggle off only greys the label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConfigButton : MonoBehaviour {
    public string index;
    public string name;
    public string IDname;
    public string house_option;       //存的其实是url，以_分隔不同的变量
    public GameObject littleWindowsController;
    private Sprite s;
    public Sprite S {
        get {
            return s;
        }
        set {
            s = value;
            // Every assignment invokes action, so at least one subscriber must be attached before
            // S is set.
            action(s, IDname);
        }
    }
    public event Action<Sprite, string> action;

    // Use this for initialization
    void Start() {
        // Child 0 holds the Toggle and child 1 the label Text.
        transform.GetChild(0).GetComponent<Toggle>().onValueChanged.AddListener(ButtonClick);
    }

    //加载图片
    private void ButtonClick(bool b) {
        if (b) {
            string path = DataManager.Instance.ChangeBackgroundPath(house_option, index,true);
            transform.GetChild(1).GetComponent<Text>().color = new Color(0.12f, 0.5f, 255f);

            // The URL returned by GetTheHttp, which is given the screen size, is the cache key.
            path = DataManager.Instance.GetTheHttp(path, new Vector2(Screen.width, Screen.height));
            if (SceneDataController.Instance.dic_Background.ContainsKey(path)) {
                S = SceneDataController.Instance.dic_Background[path];
                return;
            }

            littleWindowsController.GetComponent<LittleWindowsController>().LoadingShow(true, 0);
            StartCoroutine(LoadTexture(path));
        } else {
            transform.GetChild(1).GetComponent<Text>().color = new Color(0.4f, 0.4f, 0.4f);
        }

    }

    /// <summary>
    /// Polls each frame until the download finishes. A failed download only hides the loading
    /// view, so the background stays and the next click loads again; a URL that finished loading
    /// twice is cached once.
    /// </summary>
    IEnumerator LoadTexture(string path) {
        Debug.Log(path);
        WWW www = new WWW(path);
        while (!www.isDone) {
            yield return null;
        }
        Debug.Log("load");
        if (!string.IsNullOrEmpty(www.error)) {
            www.Dispose();
            littleWindowsController.GetComponent<LittleWindowsController>().LoadingShow(false, 0);
            yield break;
        }
        S = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        SceneDataController.Instance.dic_Background[path] = S;
        www.Dispose();

    }
}
