/*
 * One pool of copies of an original object, placed under the transform given by Set. Set must be
 * called before Initialize or any later creation. Initialize adds amount inactive copies at local
 * position zero. Get returns the first inactive copy, or, when all are active and expand is set,
 * creates one more. A copy counts as free only while inactive, and Get does not activate it, so a
 * copy fetched but left inactive is handed out again.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PoolValue {
    private Transform _transform;
    public bool expand;
    public int amount;
    [SerializeField] private Object original;
    [SerializeField] private PoolKey key;
    [SerializeField] private List<GameObject> value;

    public int Count { get { return value.Count; } }
    public PoolKey Key { get { return key; } }

    public void Set(Transform transform)
    {
        _transform = transform;
    }

    public void Initialize()
    {
        GameObject instance = null;
        // Copies are appended to the list, so a second Initialize call adds another amount of
        // copies. An amount of 0 prebuilds none.
        for (int i = 0; i < amount; i++)
        {
            instance = Object.Instantiate(original, _transform) as GameObject;
            instance.SetActive(false);
            instance.transform.localPosition = Vector3.zero;
            value.Add(instance);
        }
    }

    public T Component<T>() where T : Component
    {
        GameObject obj = Get<GameObject>();
        if (!obj)
            return null;

        return obj.GetComponent<T>();
    }

    public T Get<T>() where T : Object
    {
        T result = GetFromList<T>();
        if (result)
            return result;

        // With expand off and, for example, all 5 copies active, the caller gets null.
        if (!expand)
            return null;

        return CreateNewInstance<T>();
    }

    /// <summary>
    /// The first copy that is not active, or null when every copy is in use.
    /// </summary>
    private T GetFromList<T>() where T : Object
    {
        for (int i = 0; i < value.Count; i++)
        {
            if (!value[i].activeSelf)
                return value[i] as T;
        }
        return null;
    }

    private T CreateNewInstance<T>() where T : Object
    {
        GameObject instance = Object.Instantiate(original, _transform) as GameObject;
        instance.SetActive(false);
        instance.transform.localPosition = Vector3.zero;
        // The new copy stays in the list, so the pool keeps its larger size for later scans.
        value.Add(instance);
        return instance as T;
    }

}
