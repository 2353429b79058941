// Stand-in for Unity's engine (not Unity): GameObject, its components, activation, tags and the scene finds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// GameObject keeps its components in a list whose first entry is the Transform, and passes new
    /// objects, components and activation changes to Engine (Register, Attach, Refresh). Find and
    /// the tag finds scan Engine.objs in order, skipping dead objects and any not active in the
    /// hierarchy.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal bool self = true, asset, keep;   // activeSelf, an asset (no scene), DontDestroyOnLoad

        public string tag { get; set; } = "Untagged";
        [NonSerialized] int lay;
        public int layer { get => lay; set { lay = value; Engine.moves++; } }

        public GameObject() : this("New Game Object") { }

        // A Transform type among the components (RectTransform) replaces the plain Transform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type tt = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t));
            Engine.Attach(this, (Component)Activator.CreateInstance(tt ?? typeof(Transform), true));
            Engine.Register(this, Host.MakingAssets);
            foreach (var t in components)
                if (t != tt) Engine.Attach(this, (Component)Activator.CreateInstance(t, true));
            Engine.Refresh(this);
        }
        internal GameObject(string name, bool raw) { this.name = name; }

        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Engine.moves++;
            Engine.Refresh(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, c);
            Engine.Refresh(this);
            return c;
        }

        // Calls the method on every script of this object (also disabled ones), with the value if it takes one.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = false;
            foreach (var c in comps.ToArray())
                if (c is Behaviour b && !b.dead)
                    got |= (value != null && Engine.Call(b, methodName, value)) || Engine.Call(b, methodName);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // A name, or a path from a root ("Canvas/Panel/Button"); active objects only.
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] p = name.TrimStart('/').Split('/', 2);
                foreach (var g in Engine.objs)
                    if (!g.dead && g.transform.parent is null && g.name == p[0] && g.activeInHierarchy)
                    {
                        var t = g.transform.Find(p[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var g in Engine.objs)
                if (!g.dead && g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag)
        {
            var all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// An undefined tag gives an empty array here, and null from FindGameObjectWithTag, unlike
        /// Unity, which throws because the tag is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objs.FindAll(g => !g.dead && g.tag == tag && g.activeInHierarchy).ToArray();
    }
}
