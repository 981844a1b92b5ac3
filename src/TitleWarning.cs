/*
 * Holds a countdown that destroys this object after `minutes` seconds, and an Android call that
 * invokes two methods by name on Unity's current activity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleWarning : MonoBehaviour
{
    public int minutes = 1;

    private void OnEnable()
    {
    }

    IEnumerator StayMinutes()
    {
        // WaitForSeconds takes seconds, so the default of 1 waits one second.
        yield return new WaitForSeconds(minutes);

        Destroy(gameObject);
    }

    public void Mine()
    {
        // Runs only on Android, where these Java classes exist. It calls "GetDesignScheme" with an
        // empty string and then "Finish".
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("GetDesignScheme", string.Empty);
        activity.Call("Finish");
    }



}
