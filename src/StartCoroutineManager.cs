/*
 * Runs enumerators as Unity coroutines on one lazily made, scene-persistent manager object, adding
 * pause, stop and a finished event. Getsingle creates the manager on first use and wraps the
 * enumerator in a CoroutineState. Start then runs CallWrapper on the manager, which steps the
 * enumerator by hand. MStartCoroutine wraps one state, starts it by default and relays its
 * Finished event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartCoroutineManager : MonoBehaviour
{
    private static StartCoroutineManager singleton;

    /// <summary>
    /// The wrapper reads these flags each time it resumes, so Pause, Unpause and Stop take effect
    /// at its next step rather than at once.
    /// </summary>
    public class CoroutineState
    {
        public delegate void FinishedHandler(bool manual);
        private IEnumerator coroutine;
        private bool running;
        private bool paused;
        private bool stopped;

        public CoroutineState(IEnumerator c)
        {
            this.coroutine = c;
        }

        public bool Running
        {
            get
            {
                return running;
            }
        }

        public bool Paused
        {
            get
            {
                return paused;
            }
        }

        public event FinishedHandler Finished;

        public void Pause()
        {
            paused = true;
        }

        public void Unpause()
        {
            paused = false;
        }

        public void Start()
        {
            this.running = true;
            // Relies on the manager that Getsingle creates.
            singleton.StartCoroutine(CallWrapper());
        }

        public void Stop()
        {
            this.stopped = true;
            this.running = false;
        }

        private System.Collections.IEnumerator CallWrapper()
        {
            // The wrapped enumerator's first step runs on a later frame, not inside Start.
            yield return null;
            IEnumerator e = coroutine;
            while (running)
            {
                if (paused)
                    yield return null;
                else
                {
                    if (e != null && e.MoveNext())
                    {
                        // Passing on Current lets Unity wait on whatever the wrapped code yields,
                        // such as WaitForSeconds.
                        yield return e.Current;
                    }
                    else
                    {
                        // A null or exhausted enumerator ends the loop; Finished then gets false
                        // unless Stop was called.
                        running = false;
                    }
                }
            }
            FinishedHandler handler = Finished;
            if (handler != null)
                handler(stopped);
        }
    }

    public static CoroutineState Getsingle(System.Collections.IEnumerator coroutine)
    {
        if (singleton == null)
        {
            GameObject temp = new GameObject("StartCoroutineManager");
            singleton = temp.AddComponent<StartCoroutineManager>();
            GameObject.DontDestroyOnLoad(temp);
        }
        return new CoroutineState(coroutine);
    }

}

public class MStartCoroutine
{
    private StartCoroutineManager.CoroutineState task;
    public delegate void FinishedHandler(bool manual);
    public event FinishedHandler Finished;
    public MStartCoroutine(System.Collections.IEnumerator c, bool autoStart = true)
    {
        task = StartCoroutineManager.Getsingle(c);
        // Subscribing before the optional Start means completion reaches this object's Finished
        // event.
        task.Finished += new StartCoroutineManager.CoroutineState.FinishedHandler(TaskFinished);
        if (autoStart)
        {
            this.Start();
        }

    }

    public bool Running
    {
        get
        {
            return task.Running;
        }
    }

    public bool Paused
    {
        get
        {
            return task.Paused;
        }
    }

    public void Start()
    {
        task.Start();
    }

    public void Stop()
    {
        task.Stop();
    }

    public void Pause()
    {
        task.Pause();
    }

    public void Unpause()
    {
        task.Unpause();
    }

    private void TaskFinished(bool manual)
    {
        FinishedHandler handler = Finished;
        if (handler != null)
            handler(manual);
    }
}
