/*
 * A singleton holding a serialized list of PoolValue entries. On Start, each entry is given this
 * object's transform as the parent for its copies and then builds its first copies. The static Get
 * methods find an entry by key, and Component calls GetComponent on the GameObject it hands out.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool : Singleton<Pool> {

    [SerializeField] private List<PoolValue> value;

    public static List<PoolValue> Value { get { return instance.value; } }

    void Awake()
    {
        // Setting the instance in Awake, before any Start runs, lets static Value resolve once
        // Start runs.
        SetInstance();
    }

    void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        for (int i = 0; i < value.Count; i++)
        {
            InitializeAll(i);
        }
    }

    void InitializeAll(int index)
    {
        PoolValue valueToInitialize = value[index];
        valueToInitialize.Set(transform);
        valueToInitialize.Initialize();
    }

    public static PoolValue Get(PoolKey key)
    {
        PoolValue found = null;
        // A linear scan that returns the first matching key, so with duplicate keys only the
        // earliest entry is ever used.
        for (int i = 0; i < Value.Count; i++)
        {
            found = Value[i];
            if (found.Key == key)
                return found;
        }
        return null;
    }

    public static T Get<T>(PoolKey key) where T : Object
    {
        PoolValue value = Get(key);
        // An unknown key gives null rather than an exception.
        if (value == null)
            return null;

        return value.Get<T>();
    }

    public static T Component<T>(PoolKey key) where T : Object
    {
        GameObject obj = Get<GameObject>(key);
        // Unity's implicit bool check is false both for null and for a destroyed object.
        if (!obj)
            return null;

        return obj.GetComponent<T>();
    }

}
