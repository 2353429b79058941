// Stand-in for Unity's engine (not Unity): the base of every engine object; Instantiate, Destroy and the finds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] int id = ++lastId;
        [NonSerialized] string objName = "";
        [NonSerialized] internal bool dead;

        // A component's name is its GameObject's name.
        public string name
        {
            get => this is Component c ? c.gameObject.name : objName;
            set { if (this is Component c) c.gameObject.name = value; else objName = value; }
        }
        public int GetInstanceID() => id;
        internal Object CopyShallow() { var o = (Object)MemberwiseClone(); o.id = ++lastId; return o; }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.dead, bn = b is null || b.dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.dead;
        /// <summary>
        /// Equals compares references only, so a destroyed object does not Equals null here, unlike
        /// Unity, whose Equals treats a destroyed object as null the way == does.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Engine.Clone(original, parent, true, position, rotation);

        // Destroyed at the end of the frame, or t seconds (scaled) later.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null) return;
            if (t <= 0f) Engine.doomed.Add(obj);
            else Engine.timers.Add(new Engine.Timer { target = obj, due = Engine.now + t });
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        // Components (or GameObjects) of active objects in the loaded scene(s).
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var g in Engine.objs)
            {
                if (g.dead || !g.activeInHierarchy) continue;
                if (g is T gt) found.Add(gt);
                foreach (var c in g.comps) if (c is T ct) found.Add(ct);
            }
            return found.ToArray();
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
    }
}
