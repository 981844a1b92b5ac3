/*
 * Generic base for a per-type singleton handle; each subclass's Instance getter creates its static
 * instance. InitPosition shows or hides that instance and lets a callback place it. FollowFunction
 * stores a callback that ExecuteFollowFunction replays on the transform.
 */
using System;
using UnityEngine;
public class RotAndHighController<T> : MonoBehaviour where T : RotAndHighController<T>
{

    /// <summary>
    /// 更新按钮位置的方法，随着家具移动而移动
    /// </summary>
    System.Action<Transform> followFunction;

    /// <summary>
    /// 初始化按钮初始位置
    /// </summary>
    /// <param name="visiable">是否显示</param>
    /// <param name="action">初始位置</param>
    public virtual void InitPosition(bool visiable, System.Action<Transform> action)
    {
        // Uses the static instance, so the subclass's Instance getter must have run before this is
        // called.
        instance.gameObject.SetActive(visiable);
        if (action != null)
        {
            action(transform);
        }
    }
    /// <summary>
    /// 跟随更改的函数
    /// </summary>
    /// <param name="action"></param>
    public virtual void FollowFunction(System.Action<Transform> action)
    {
        // Only the last callback given is kept.
        followFunction = action;
    }
    /// <summary>
    /// 执行跟随函数
    /// </summary>
    public virtual void ExecuteFollowFunction()
    {
        if (followFunction != null)
        {
            followFunction(transform);
        }
    }
    protected  static T instance;
}
