/*
 * Creates scene objects in stages. Make creates objects and holds roots inactive; Add attaches
 * components and queues them; FillPending later gives empty serialized fields a value. Filling can
 * itself create objects and components. These join the same queue and are filled in the same pass,
 * and MaxDepth limits how deep such made children go. Activate must come last. The persistent flag
 * keeps roots across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds a scene's objects as Unity loads them: every object made inactive, its components added
    /// and their serialized fields filled, then the roots activated so that Awake already sees its
    /// fields. A field left empty by the scene code gets a plain child object named after it;
    /// prefabs go under an inactive holder, so they only live when spawned.
    /// </summary>
    public class SceneBuilder
    {
        /// <summary>
        /// Fill only makes objects for a component whose object is fewer than six levels below its
        /// root. Made objects sit one level below their owner, so chains of plain made children
        /// stop growing there.
        /// </summary>
        const int MaxDepth = 6;

        readonly List<GameObject> roots = new List<GameObject>();
        /// <summary>
        /// Holds the components added since the last FillPending, in the order Add created them.
        /// </summary>
        readonly List<Component> pending = new List<Component>();
        /// <summary>
        /// Created on the first Prefab call. Activate skips it, so everything under it stays
        /// inactive.
        /// </summary>
        GameObject prefabHolder;
        readonly bool persistent;
        public Host host;
        public LevelData level;

        public SceneBuilder(bool persistent = false)
        {
            this.persistent = persistent;
        }

        /// <summary>A new object, under parent or as a root; roots stay inactive until Activate.</summary>
        public GameObject Make(string name, Transform parent = null, params Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent == null)
            {
                // Only roots are deactivated. Children inherit inactivity from their root, while a
                // child made under an already active parent is active at once.
                go.SetActive(false);
                roots.Add(go);
                if (persistent)
                {
                    // Only roots get DontDestroyOnLoad, which carries their children along.
                    UnityEngine.Object.DontDestroyOnLoad(go);
                }
            }
            else
            {
                go.transform.SetParent(parent, false);
            }
            foreach (Type type in components)
            {
                Add(go, type);
            }
            return go;
        }

        public GameObject Make(string name, GameObject parent, params Type[] components)
        {
            // Lets callers pass a GameObject or null; null makes a root. Callers cast null to
            // Transform to pick the other overload.
            return Make(name, parent == null ? null : parent.transform, components);
        }

        /// <summary>An object under the inactive prefab holder.</summary>
        public GameObject Prefab(string name, params Type[] components)
        {
            if (prefabHolder == null)
            {
                prefabHolder = Make("Prefabs");
            }
            return Make(name, prefabHolder.transform, components);
        }

        public T Add<T>(GameObject go) where T : Component
        {
            return (T)Add(go, typeof(T));
        }

        /// <summary>Adds the component (and what it requires) and queues it for filling.</summary>
        public Component Add(GameObject go, Type type)
        {
            Component existing = go.GetComponent(type);
            // An exact-type match is returned without being queued again, so repeated Adds make no
            // duplicates. A subclass of the type that is already present does not count, and a new
            // component is added.
            if (existing != null && existing.GetType() == type)
            {
                return existing;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // RequireComponent stores up to three types in these fields; unused slots are
                // null.
                foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && go.GetComponent(required) == null)
                    {
                        // Requirements are added first, recursively, so they are queued and filled
                        // before the component that requires them.
                        Add(go, required);
                    }
                }
            }
            // Every object already has a Transform and AddComponent cannot add another, so the
            // existing Transform is returned and queued.
            Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
            pending.Add(component);
            return component;
        }

        /// <summary>Fills the fields left empty, then activates every root in creation order.</summary>
        public void Activate()
        {
            // Filling first means the roots switch on only after every reference is set.
            FillPending();
            foreach (GameObject root in roots)
            {
                if (root != prefabHolder)
                {
                    root.SetActive(true);
                }
            }
        }

        public void FillPending()
        {
            // Count is read on each pass because Fill can Add new components to this list. Those
            // are filled in the same loop, which a foreach would not allow.
            for (int i = 0; i < pending.Count; i++)
            {
                Component component = pending[i];
                // Depth is the component's distance from its root, e.g. 0 for a root and 2 for a
                // grandchild.
                Fill(component, component.gameObject, Depth(component.transform));
                // Scenes.Complete runs after each component's own fields are filled.
                Scenes.Complete(this, component);
            }
            pending.Clear();
        }

        static int Depth(Transform transform)
        {
            int depth = 0;
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                depth++;
            }
            return depth;
        }

        /// <summary>The serialized fields of a component or a [Serializable] class, as Unity sees them.</summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            // Walks from the type up through its bases, stopping at the Unity base or object.
            // DeclaredOnly makes each level yield only its own fields, so no field repeats.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.GetCustomAttribute(typeof(NonSerializedAttribute)) != null)
                    {
                        continue;
                    }
                    if (!field.IsPublic && field.GetCustomAttribute(typeof(SerializeField)) == null)
                    {
                        continue;
                    }
                    if (field.GetCustomAttribute(typeof(HideInInspector)) != null)
                    {
                        continue;
                    }
                    yield return field;
                }
            }
        }

        void Fill(object target, GameObject owner, int depth)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                object value = field.GetValue(target);
                Type type = field.FieldType;
                if (type == typeof(string))
                {
                    // Null strings become empty strings; existing text is kept.
                    if (value == null)
                    {
                        field.SetValue(target, string.Empty);
                    }
                    continue;
                }
                if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                {
                    // The cast makes == use Unity's null check, so a destroyed object also counts
                    // as empty. At MaxDepth or deeper the field stays null.
                    if (value as UnityEngine.Object == null && depth < MaxDepth)
                    {
                        object made = MakeFor(type, field.Name, owner);
                        // MakeFor returns null for types it cannot make, which leaves the field
                        // empty.
                        if (made != null)
                        {
                            field.SetValue(target, made);
                        }
                    }
                    continue;
                }
                if (typeof(IList).IsAssignableFrom(type))
                {
                    if (value == null)
                    {
                        // Lists and arrays get an empty instance; Fill never fills their elements.
                        field.SetValue(target, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
                    }
                    continue;
                }
                // Only concrete [Serializable] classes with a parameterless constructor are
                // created and filled. Other types, such as structs and enums, are left as they
                // are.
                if (type.IsClass && type.GetCustomAttribute(typeof(SerializableAttribute)) != null && type.GetConstructor(Type.EmptyTypes) != null && !type.IsAbstract)
                {
                    if (value == null)
                    {
                        value = Activator.CreateInstance(type);
                        field.SetValue(target, value);
                    }
                    // Existing and new instances are filled with the same owner and depth, so
                    // objects made for their fields become children of the component's own object.
                    Fill(value, owner, depth);
                }
            }
        }

        /// <summary>What Unity's inspector would have held for an empty reference field.</summary>
        object MakeFor(Type type, string fieldName, GameObject owner)
        {
            if (type == typeof(Sprite))
            {
                // Sprites come from GameAssets.Placeholder, keyed by the field name.
                return GameAssets.Placeholder(fieldName);
            }
            if (type == typeof(AudioClip))
            {
                // A silent clip named after the field: zero samples, one channel, 44100 Hz, not
                // streamed.
                return AudioClip.Create(fieldName, 0, 1, 44100, false);
            }
            // A field whose name contains "prefab" in any case, e.g. effectPrefab, gets its object
            // under the prefab holder instead of the owner. That object stays inactive and sits at
            // depth 1, whatever the owner's depth.
            bool isPrefab = fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
            if (type == typeof(GameObject))
            {
                return isPrefab ? Prefab(fieldName) : Make(fieldName, owner.transform);
            }
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                GameObject go = isPrefab ? Prefab(fieldName) : Make(fieldName, owner.transform);
                // Add queues the new component, so the running FillPending loop fills it in turn.
                return Add(go, type);
            }
            // Other reference types, such as abstract components or materials, are left null.
            return null;
        }
    }
}
