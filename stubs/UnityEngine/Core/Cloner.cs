// Stand-in for the Unity engine (UnityEngine): what Instantiate does, copying a hierarchy with its components and serialized values and pointing references inside it at the copy. Written from what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            World.silent++;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component from) CopyFields(from, pair.Value, from.GetType(), map, 0);
            }
            finally { World.silent--; }
            World.Refresh(copy, true);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject from, Dictionary<object, object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag, layer = from.layer };
            to.active = from.active;
            map[from] = to;
            if (from.tr is RectTransform) to.AddComponent(typeof(RectTransform));
            map[from.tr] = to.tr;
            foreach (Component c in from.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component.owner = to;
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                to.components.Add(made);
                World.ComponentAdded(made);
                map[c] = made;
            }
            foreach (Transform child in from.tr.children)
                CopyTree(child.gameObject, map).tr.SetParent(to.tr, false);
            return to;
        }

        /// <summary>Copies the fields declared by each class from type up: all of them for engine classes, the serialized ones for the game's.</summary>
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (t == typeof(Transform) && (f.Name == nameof(Transform.parentTr) || f.Name == nameof(Transform.children))) continue;
                    if (t.Assembly != engine && !Serialized(f)) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map, depth));
                }
        }

        /// <summary>As the engine's serializer leaves them on a new component: no serialized string, array, list or plain class is null.</summary>
        internal static void FillSerialized(object target, int depth = 0)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsLiteral || !Serialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    object v = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                        : typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || depth >= 7 ? null : New(ft);
                    if (v != null && !(v is string) && !(v is Array) && !(v is IList)) FillSerialized(v, depth + 1);
                    f.SetValue(target, v);
                }
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && SerializableType(f.FieldType);

        static bool SerializableType(Type t)
        {
            // Nested containers such as int[][] or List<List<int>> pass this check, whereas Unity
            // does not serialize jagged arrays or nested lists.
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.Assembly == engine && t.IsValueType) || (Marked(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface
                    && !(t.IsGenericType && t.Namespace == "System.Collections.Generic"));
        }

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static bool Marked(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                // A null string, array, list or serializable class stays null in the copy here;
                // Unity's serializer keeps no nulls for these and gives an empty value or a new
                // instance instead.
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case string _: return value;
                case Delegate d: return Remap(d, map);
                case Array a:
                    {
                        Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
                        return n;
                    }
            }
            Type t = value.GetType();
            if (t.IsValueType) return value;
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in list) n.Add(Copy(e, map, depth));
                return n;
            }
            if (depth >= 10 || !(t.Assembly == engine || Marked(t) && !(t.Namespace ?? "").StartsWith("System"))) return value;
            object copy = New(t);
            CopyFields(value, copy, t, map, depth + 1);
            return copy;
        }

        /// <summary>A listener on an object of the copied hierarchy is pointed at its copy.</summary>
        static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate one in d.GetInvocationList())
                result = Delegate.Combine(result, one.Target != null && map.TryGetValue(one.Target, out object target)
                    ? Delegate.CreateDelegate(one.GetType(), target, one.Method) : one);
            return result;
        }
    }
}
