/*
 * A global singleton that maps each EventKey to a single listener, which TriggerEvent calls with
 * the message it is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager
{
    public static EventManager Instance
    {
        get
        {
            return eventManager;
        }
    }

    static EventManager eventManager = new EventManager();   ///静态字段变量确保实例唯一  饿汉式
    Dictionary<EventKey, Action<object>> eventDictionary = new Dictionary<EventKey, Action<object>>();//定义一个字典，存放  事件和方法

    public void RegisterEvent(EventKey eventKey, Action<object> listener)             //注册一个方法 加入到字典中
    {
        // Dictionary.Add throws when the key already has a listener, so a key must be removed
        // before it can be registered again.
        eventDictionary.Add(eventKey, listener);
    }

    public void RemoveListening(EventKey eventKey)          //移除一个方法
    {
        // This drops the whole entry for the key; removing a key that is not there does nothing.
        eventDictionary.Remove(eventKey);
    }

    public void TriggerEvent(EventKey eventKey, object mess)     //触发一个方法
    {
        Action<object> action = null;
        // Triggering a key with no listener is a silent no-op.
        if (eventManager.eventDictionary.TryGetValue(eventKey, out action))
        {
            action(mess);
        }
    }
}
