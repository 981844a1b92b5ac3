/*
 * Each frame moves a counter one step toward a target taken from the scene load's progress, and
 * lets the scene activate once the counter reaches 100.
 */
using UnityEngine;

public class Loading:MonoBehaviour
{
    private int curProgressVaule = 0;
    private int progressVaule = 0;
    /// <summary>
    /// 每帧读取进度
    /// </summary>
    void Update()
    {
        if (DataManager.Instance.async == null)
        {
            return;
        }
        // Progress between 0.5 and 0.9 becomes a percent, e.g. 0.7 gives 70; at 0.9 or above the
        // target is 100, and below 0.5 it stays unchanged.
        if (DataManager.Instance.async.progress < 0.9f && DataManager.Instance.async.progress > 0.5f)
        {
            progressVaule = (int)(DataManager.Instance.async.progress * 100);
        }
        else if (DataManager.Instance.async.progress >= 0.9f)
        {
            progressVaule = 100;
        }
        if (curProgressVaule < progressVaule)
        {
            curProgressVaule += 1;
        }
        if (curProgressVaule >= 100)
        {
            DataManager.Instance.async.allowSceneActivation = true;
        }
    }
}
