// Stand-in for the ObjectPool library (plain, for running the scripts without Unity): Spawn and Recycle.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawn gives an instance of a prefab, reusing one that was recycled when there is one, else
/// instantiating a new one; Recycle puts an instance away (inactive) for the next Spawn of its
/// prefab. An object that no Spawn made is destroyed by Recycle.
/// </summary>
public static class ObjectPoolExtensions
{
    // The recycled instances of each prefab, waiting for reuse.
    private static readonly Dictionary<GameObject, List<GameObject>> _pooled =
        new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);

    // The prefab of each instance that Spawn made.
    private static readonly Dictionary<GameObject, GameObject> _prefabOf =
        new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

    /// <summary>
    /// An active instance of the prefab under the parent (none: at the root), at the local
    /// position given, with the prefab's own rotation and scale.
    /// </summary>
    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
    {
        ForgetDestroyed();

        GameObject instance = null;
        List<GameObject> pooled;
        if (_pooled.TryGetValue(prefab, out pooled))
        {
            while (pooled.Count > 0 && instance == null)
            {
                instance = pooled[0];
                pooled.RemoveAt(0);
            }
        }

        if (instance == null)
        {
            instance = Object.Instantiate(prefab, parent);
            _prefabOf[instance] = prefab;
        }
        else
        {
            instance.transform.SetParent(parent, false);
        }

        Transform transform = instance.transform;
        transform.localPosition = position;
        transform.localRotation = prefab.transform.localRotation;
        transform.localScale = prefab.transform.localScale;
        instance.SetActive(true);
        return instance;
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, Vector3.zero);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, null, position);
    }

    public static T Spawn<T>(this T prefab, Transform parent, Vector3 position) where T : Component
    {
        return Spawn(prefab.gameObject, parent, position).GetComponent<T>();
    }

    public static T Spawn<T>(this T prefab, Transform parent) where T : Component
    {
        return Spawn(prefab, parent, Vector3.zero);
    }

    public static T Spawn<T>(this T prefab) where T : Component
    {
        return Spawn(prefab, null, Vector3.zero);
    }

    /// <summary>
    /// Deactivates the instance and keeps it for the next Spawn of its prefab; an object that
    /// Spawn did not make is destroyed.
    /// </summary>
    public static void Recycle(this GameObject instance)
    {
        GameObject prefab;
        if (!_prefabOf.TryGetValue(instance, out prefab))
        {
            Object.Destroy(instance);
            return;
        }

        instance.SetActive(false);

        List<GameObject> pooled;
        if (!_pooled.TryGetValue(prefab, out pooled))
        {
            pooled = new List<GameObject>();
            _pooled[prefab] = pooled;
        }
        if (!pooled.Contains(instance))
        {
            pooled.Add(instance);
        }
    }

    public static void Recycle<T>(this T instance) where T : Component
    {
        Recycle(instance.gameObject);
    }

    // Drops the instances and prefabs that were destroyed (with their scene, for instance).
    private static void ForgetDestroyed()
    {
        var gone = new List<GameObject>();
        foreach (KeyValuePair<GameObject, GameObject> pair in _prefabOf)
        {
            if (pair.Key == null)
            {
                gone.Add(pair.Key);
            }
        }
        foreach (GameObject instance in gone)
        {
            _prefabOf.Remove(instance);
        }

        gone.Clear();
        foreach (KeyValuePair<GameObject, List<GameObject>> pair in _pooled)
        {
            pair.Value.RemoveAll(instance => instance == null);
            if (pair.Key == null || pair.Value.Count == 0)
            {
                gone.Add(pair.Key);
            }
        }
        foreach (GameObject prefab in gone)
        {
            _pooled.Remove(prefab);
        }
    }
}
