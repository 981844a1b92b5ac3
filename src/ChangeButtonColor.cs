/*
 * Each frame, tints the child named Image white while this object is the EventSystem's selected
 * object, and grey otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeButtonColor : MonoBehaviour {

    void Start() {

    }

    void Update() {
        if (EventSystem.current.currentSelectedGameObject == this.gameObject) {
            transform.Find("Image").GetComponent<Image>().color = Color.white;
        } else {
            transform.Find("Image").GetComponent<Image>().color = new Color(0.47f, 0.47f, 0.47f);
        }
    }
}
