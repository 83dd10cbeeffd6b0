using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of rows copied from itemPrefab under this object. The first rows are reused; rows
/// beyond the size are hidden.
/// </summary>
public class ListWithPrefabUI : MonoBehaviour {
    public GameObject itemPrefab;

    [NonSerialized]
    List<GameObject> items;

    public void SetListSize(int n) {
        if (items == null) {
            items = new List<GameObject>();
        }
        // A template kept as a child of the list is never a row itself.
        if (itemPrefab.transform.parent == transform) {
            itemPrefab.SetActive(false);
        }

        while (items.Count < n) {
            GameObject go = Instantiate(itemPrefab, transform);
            go.name = itemPrefab.name + items.Count;
            items.Add(go);
        }

        for (int i = 0; i < items.Count; i++) {
            items[i].SetActive(i < n);
        }
    }

    /// <summary>
    /// Calls action at once with row index's T.
    /// </summary>
    public void SetItemAt<T>(int index, Action<T> action) where T : Component {
        action(items[index].GetComponentInChildren<T>());
    }
}
