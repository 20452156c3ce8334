// Stand-in for the Unity engine: scripts, their lifecycle (Awake, Start, Update) and coroutines,
// run frame by frame by Engine.Frame.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        private bool awoken;
        internal bool started;

        internal void Wake()
        {
            if (!awoken && !destroyed)
            {
                awoken = true;
                Call("Awake");
            }
        }

        internal void Call(string method)
        {
            for (System.Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(this, null);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine that can be stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Coroutine c = new Engine.Coroutine { owner = this, routine = routine };
            Engine.Coroutines.Add(c);
            c.Step();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Not part of Unity's API: the stand-in's own frame loop, which the host drives. Each frame
    /// starts new scripts, updates every script active in the hierarchy, resumes the coroutines
    /// whose wait is over, and advances game time by a fixed step.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.05f;
        public static float Time { get; private set; }
        internal static int FrameCount { get; private set; }
        public static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

        public static bool CoroutinesWaiting => Coroutines.Count > 0;

        internal class Coroutine
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            private float wakeTime;
            private int frame;

            internal bool Ready => FrameCount > frame && Time >= wakeTime;

            internal void Step()
            {
                if (!owner || !owner.gameObject.activeInHierarchy || !routine.MoveNext())
                {
                    Coroutines.Remove(this);
                    return;
                }
                frame = FrameCount;
                // Counts fixed 0.05 s steps, not real time. Any yield other than WaitForSeconds
                // waits just one frame, unlike Unity, which waits for a yielded nested coroutine
                // to finish.
                wakeTime = routine.Current is WaitForSeconds w ? Time + w.seconds - Engine.Step / 2 : 0;
            }
        }

        public static void Frame()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject root in Roots.ToArray())
            {
                if (root.activeSelf)
                {
                    scripts.AddRange(root.GetComponentsInChildren<MonoBehaviour>());
                }
            }
            foreach (MonoBehaviour m in scripts)
            {
                if (!m.started && m)
                {
                    m.started = true;
                    m.Call("Start");
                }
            }
            foreach (MonoBehaviour m in scripts)
            {
                if (m && m.gameObject.activeInHierarchy)
                {
                    m.Call("Update");
                }
            }
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (c.Ready)
                {
                    c.Step();
                }
            }
            FrameCount++;
            Time += Step;
        }

        /// <summary>Clears the scene, the coroutines and the ads listeners, for a new scene.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots.ToArray())
            {
                Object.Destroy(root);
            }
            Coroutines.Clear();
            Advertisements.Advertisement.listeners.Clear();
            Advertisements.Advertisement.nextResult = Advertisements.ShowResult.Finished;
        }
    }
}
