// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool deferred, filled;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.tr; } }
        /// <summary>
        /// Both accessors pass through to the GameObject, which here accepts and compares any
        /// string, whereas Unity reports an error for a tag that is not defined in the project,
        /// both when assigning it and in CompareTag.
        /// </summary>
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.tag == tag; }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { go.GetComponents(results); }
        public Component GetComponentInChildren(Type t) { return go.GetComponentInChildren(t); }
        public Component GetComponentInChildren(Type t, bool includeInactive) { return go.GetComponentInChildren(t, includeInactive); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type t) { return go.GetComponentsInChildren(t); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return go.GetComponentsInChildren(t, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public Component GetComponentInParent(Type t) { return go.GetComponentInParent(t); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return go.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get { return en; }
            set { if (en == value) return; en = value; var mb = this as MonoBehaviour; if (mb != null && !deferred) Runtime.UpdateState(mb); }
        }
        public bool isActiveAndEnabled { get { return en && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCo(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Runtime.Method(GetType(), methodName, value != null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Runtime.StartCo(this, (IEnumerator)m.Invoke(this, value != null ? new[] { value } : null), methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Runtime.StopCo(c => c.owner == this && c.root == routine); }
        public void StopCoroutine(Coroutine routine) { Runtime.StopCo(c => c == routine); }
        public void StopCoroutine(string methodName) { Runtime.StopCo(c => c.owner == this && c.method == methodName); }
        public void StopAllCoroutines() { Runtime.StopCo(c => c.owner == this); }

        public void Invoke(string methodName, float time) { Runtime.invokes.Add(new Runtime.Invocation { mb = this, name = methodName, at = Time.time + time, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.invokes.Add(new Runtime.Invocation { mb = this, name = methodName, at = Time.time + time, rate = repeatRate }); }
        public void CancelInvoke() { Runtime.invokes.RemoveAll(i => i.mb == this); }
        public void CancelInvoke(string methodName) { Runtime.invokes.RemoveAll(i => i.mb == this && i.name == methodName); }
        public bool IsInvoking() { return Runtime.invokes.Any(i => i.mb == this); }
        public bool IsInvoking(string methodName) { return Runtime.invokes.Any(i => i.mb == this && i.name == methodName); }
    }
}
