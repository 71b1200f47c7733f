// Stand-in for the Unity engine (UnityEngine): Object (null rule, Instantiate, Destroy, Find), GameObject, Component, Behaviour. Written from what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object u ? ReferenceEquals(this, u) : o is null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>A copy of the object's whole hierarchy (live, even when the original is a prefab); references inside it point at the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) World.destroyQueue.Add(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>The components of that type on active scene objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            World.AllLive().Where(g => g.activeInHierarchy).SelectMany(g => g.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool active = true, dontDestroy, prefab;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            Component.owner = this;
            tr = rect ? new RectTransform() : new Transform();
            this.components.Add(tr);
            World.Created(this);
            foreach (Type t in components) if (t != typeof(RectTransform)) AddComponent(t);
            World.Refresh(this, false);
        }

        public Transform transform => tr;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && !prefab && active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// A plain string comparison, so a tag that is not defined just gives false here, while
        /// Unity also logs an error that the tag is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            World.Refresh(this, true);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (tr is RectTransform) return tr;
                var rt = (RectTransform)Make(type);
                rt.TakeOver(tr);
                components[0] = tr = rt;
                return rt;
            }
            if (Attribute.IsDefined(type, typeof(DisallowMultipleComponent), true) && GetComponent(type)) return null;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!GetComponent(req.m_Type0)) AddComponent(req.m_Type0);
            Component c = Make(type);
            Cloner.FillSerialized(c);
            components.Add(c);
            World.ComponentAdded(c);
            return c;
        }
        Component Make(Type type)
        {
            Component.owner = this;
            return (Component)Activator.CreateInstance(type, true);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.tr.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            // Walks every ancestor whatever its active state, unlike Unity, whose
            // GetComponentInParent by default returns no component from an inactive game object.
            for (Transform t = tr; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !(c is Object o && !o)) return c;
            }
            return default;
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => World.AllLive().FirstOrDefault(go => go.activeInHierarchy && go.name == name);

        /// <summary>Calls the method of that name on every enabled MonoBehaviour of this object (any access level, 0 or 1 parameters).</summary>
        internal void Broadcast(string method, object arg)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.isActiveAndEnabled) Messages.Send(mb, method, arg);
        }
    }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject owner;
        internal GameObject go;

        protected Component() { go = owner; owner = null; }

        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get => go.name; set => go.name = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; World.Refresh(go, false); }
        }
        public bool isActiveAndEnabled => on && go.activeInHierarchy && !destroyed;
    }
}
