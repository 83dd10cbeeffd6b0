/*
 * Pools GameObjects per prefab resource path. GameObjectFactory keeps one
 * GameObjectFactoryWithPrefab per path and creates it on the first CreateObject for that path,
 * which loads the prefab from Resources. Create reuses the most recently freed instance, or
 * instantiates the prefab when none is free. FreeObject hands an instance back to its path's pool,
 * or destroys it when that path never had a factory. The pool does not activate, deactivate or
 * reset objects, so callers manage that state themselves. ObjectCacheDictionary applies the same
 * free-list idea to any key type.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class GameObjectFactory {
    private Dictionary<string, GameObjectFactoryWithPrefab> factories;

    public GameObjectFactory() {
        factories = new Dictionary<string, GameObjectFactoryWithPrefab>();
    }

    /// <summary>
    /// A null or empty name gives null. An unknown name gives null unless create is true, in which
    /// case a factory is built and cached under that name.
    /// </summary>
    private GameObjectFactoryWithPrefab GetFactory(string prefabName, bool create) {
        if (string.IsNullOrEmpty(prefabName)) {
            return null;
        }

        GameObjectFactoryWithPrefab factory;
        if (factories.TryGetValue(prefabName, out factory)) {
            return factory;
        }

        if (create) {
            factory = new GameObjectFactoryWithPrefab(prefabName);
            factories.Add(prefabName, factory);
        }

        return factory;
    }

    /// <summary>
    /// Returns false only for a null or empty prefab name. Otherwise it gives the cached prefab and
    /// a pooled or new instance.
    /// </summary>
    public bool CreateObject(string prefabName, out GameObject prefab, out GameObject obj) {
        GameObjectFactoryWithPrefab factory = GetFactory(prefabName, create:true);
        if (factory == null) {
            prefab = null;
            obj = null;
            return false;
        }

        prefab = factory.prefab;
        obj = factory.Create();
        return true;
    }

    public void FreeObject(string prefabName, GameObject g) {
        // create is false so that freeing never loads a prefab; objects from an unknown path are
        // destroyed instead of being pooled.
        GameObjectFactoryWithPrefab factory = GetFactory(prefabName, create:false);
        if (factory != null) {
            factory.Free(g);

        } else {
            Debug.Log("WorldObjectFactory.Destroy.. " + g.name);
            GameObject.Destroy(g);
        }
    }
}

public class GameObjectFactoryWithPrefab {
    private string name;
    public GameObject prefab;

    private ObjectCache<GameObject> freeObjects = new ObjectCache<GameObject>();

    public GameObjectFactoryWithPrefab(GameObject prefab) {
        name = prefab.name;
        this.prefab = prefab;
    }

    public GameObjectFactoryWithPrefab(string prefabPath) {
        name = prefabPath;
        // Resources.Load returns null when nothing of type GameObject exists at the path, and the
        // factory keeps that result as its prefab.
        prefab = Resources.Load<GameObject>(prefabPath);
        Debug.Log("Load prefab: " + prefabPath);
    }

    public GameObject Create() {
        // The free list works as a stack, so the last object freed is the first one reused.
        GameObject obj = freeObjects.Pop();
        if (obj == null) {
            obj = GameObject.Instantiate(prefab);
            Debug.Log("<color=yellow>ObjectFactoryWithPrefab.Create Object.. </color>" + name);
        }

        return obj;
    }

    public void Free(GameObject obj) {
        freeObjects.Add(obj);
    }
}

/// <summary>
/// A last-in-first-out free list of reusable instances, with a starting capacity of 16 that List
/// grows as needed.
/// </summary>
public class ObjectCache<T> where T : class {
    private List<T> freeObjects;

    public ObjectCache() {
        freeObjects = new List<T>();
        freeObjects.Capacity = 16;
    }

    public void Add(T obj) {
        freeObjects.Add(obj);
    }

    public T Pop() {
        // Example: with 3 free items, n is 2 and the item at index 2 is removed and returned. With
        // none, n is -1 and the method returns null.
        int n = freeObjects.Count - 1;
        if (n >= 0) {
            T item = freeObjects[n];
            freeObjects.RemoveAt(n);
            return item;
        }

        return null;
    }
}

public class ObjectCacheDictionary<K, T> where T : class {
    private Dictionary<K, ObjectCache<T>> cacheList = new Dictionary<K, ObjectCache<T>>();

    public ObjectCacheDictionary() {}

    /// <summary>
    /// Builds the per-key cache on the first Add for that key; Pop on a key that was never added
    /// returns null.
    /// </summary>
    public void Add(K key, T obj) {
        ObjectCache<T> cache;
        if (!cacheList.TryGetValue(key, out cache)) {
            cache = new ObjectCache<T>();
            cacheList.Add(key, cache);
        }
        cache.Add(obj);
    }

    public T Pop(K key) {
        ObjectCache<T> cache;
        if (cacheList.TryGetValue(key, out cache)) {
            return cache.Pop();
        }

        return null;
    }
}
