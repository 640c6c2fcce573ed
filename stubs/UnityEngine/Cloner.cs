// Stand-in for the Unity engine's object cloning behind Object.Instantiate (plain, for running the scripts without Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Deep-clones a GameObject hierarchy as Unity does: children and components are cloned, the
    // serialized fields (public or [SerializeField]) are copied, and references to objects of the
    // original hierarchy are remapped to their clones; other references are shared.
    internal static class Cloner
    {
        internal enum Placement { OriginalWorld, World, Local }

        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, Placement placement, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);

            GameObject sourceObject = original as GameObject;
            if (sourceObject == null && original is Component) sourceObject = ((Component)original).m_GameObject;
            if (sourceObject == null)
            {
                // An asset-like object (ScriptableObject, Sprite, ...): a copy of its fields.
                Object copy = (Object)CreateInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.m_Name = original.name + "(Clone)";
                if (copy is ScriptableObject) EngineLoop.CallAwakeAndEnable(copy);
                return copy;
            }

            List<GameObject> created = new List<GameObject>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(sourceObject, map, pairs, created);
            foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
            root.m_Name = sourceObject.m_Name + "(Clone)";

            Transform rt = root.m_Transform;
            Transform st = sourceObject.m_Transform;
            if (parent != null && parent.m_Destroyed) parent = null;
            switch (placement)
            {
                case Placement.Local:
                    rt.SetParentInternal(parent);
                    break;
                case Placement.World:
                    rt.SetParentInternal(parent);
                    rt.position = position;
                    rt.rotation = rotation;
                    break;
                default:
                    Vector3 p = st.position;
                    Quaternion r = st.rotation;
                    rt.SetParentInternal(parent);
                    rt.position = p;
                    rt.rotation = r;
                    break;
            }

            foreach (GameObject go in created) go.m_Constructing = false;
            root.RefreshActive();
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs, List<GameObject> created)
        {
            GameObject go = new GameObject(true, source.m_Name);
            created.Add(go);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            map[source] = go;

            Transform t = go.m_Transform;
            Transform s = source.m_Transform;
            map[s] = t;
            t.m_LocalPosition = s.m_LocalPosition;
            t.m_LocalRotation = s.m_LocalRotation;
            t.m_LocalScale = s.m_LocalScale;

            foreach (Component c in source.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)CreateInstance(c.GetType());
                go.AttachComponent(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in s.m_Children.ToArray())
            {
                if (child.m_Destroyed) continue;
                GameObject childCopy = CloneTree(child.m_GameObject, map, pairs, created);
                childCopy.m_Transform.SetParentInternal(t);
            }
            return go;
        }

        internal static object CreateInstance(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour) ((Behaviour)target).m_Enabled = ((Behaviour)source).m_Enabled;
            foreach (FieldInfo f in FieldsOf(source.GetType()))
            {
                bool engine = IsEngineType(f.DeclaringType);
                f.SetValue(target, CopyValue(f.GetValue(source), map, engine, 0));
            }
        }

        static bool IsEngineType(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        // The fields a clone receives: every field of the engine's own component kinds, and the
        // serialized fields of the scripts (the engine base classes are handled apart).
        static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] result;
            if (fieldCache.TryGetValue(type, out result)) return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type k = type; k != null && k != typeof(object) && k != typeof(Object) && k != typeof(Component)
                && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject)
                && k != typeof(Transform); k = k.BaseType)
            {
                bool engine = IsEngineType(k);
                foreach (FieldInfo f in k.GetFields(Declared))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (engine || IsSerializedField(f)) list.Add(f);
                }
            }
            result = list.ToArray();
            fieldCache[type] = result;
            return result;
        }

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
            return IsPlainSerializable(t);
        }

        static bool IsElementType(Type e)
        {
            if (e.IsArray) return false;
            if (e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) return false;
            return IsSerializableType(e);
        }

        static bool IsPlainSerializable(Type t)
        {
            if (t.IsValueType && IsEngineType(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool engine, int depth)
        {
            // For a script's field, a null list, array or [Serializable] class value stays null in
            // the clone here, whereas Unity's serializer gives the clone an empty list or array,
            // or an instance with default field values.
            if (value == null) return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (t.IsArray)
            {
                Array a = (Array)value;
                if (a.Rank != 1) return engine ? a.Clone() : value;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, engine, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) n.Add(CopyValue(item, map, engine, depth + 1));
                return n;
            }
            if (engine)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(t, value);
                return value;
            }
            if (t.IsValueType && IsEngineType(t)) return value;
            if (depth > 10) return null;
            object copy = t.IsValueType ? Activator.CreateInstance(t) : CreateInstance(t);
            for (Type k = t; k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(Declared))
                {
                    if (!IsSerializedField(f)) continue;
                    f.SetValue(copy, CopyValue(f.GetValue(value), map, false, depth + 1));
                }
            }
            return copy;
        }
    }
}
