// Stand-in for Unity's engine (not Unity): Component, Behaviour, MonoBehaviour (Invoke, coroutines) and the yield types.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool awoken, live, started;   // Awake sent; OnEnable sent (and no OnDisable since); Start sent

        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; Engine.Sync(this); }
        }
        public bool isActiveAndEnabled => m_Enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        // Calls the named method after t seconds of scaled time.
        public void Invoke(string methodName, float time) =>
            Engine.timers.Add(new Engine.Timer { target = this, method = methodName, due = Engine.now + Math.Max(0f, time) });

        // Runs to the first yield now; the rest in the frames after (stops when the object is deactivated or destroyed).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.Step(co);
            if (!co.done) Engine.coroutines.Add(co);
            return co;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int frame;    // the frame it last yielded in
        internal double due;   // scaled time it waits for
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
