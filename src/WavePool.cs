/*
 * Keeps per-enemy-type pools of prebuilt AI objects under this transform and hands out a free one
 * by type. On Start each WavePoolValue is parented here and filled with its configured number of
 * inactive copies. Get and Component find the first pool whose type matches and take an inactive
 * copy, creating a new one only if that pool may expand. An object counts as free while it is
 * inactive, so a caller must activate what it takes, or the next request returns the same object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WavePool : WaveProperties
{
    #region Variables

    #region Serialized Variables

    [SerializeField]
    private WavePoolValue[] value;

    #endregion

    #endregion

    #region Unity

    private void Start() {
        Initialize();
    }

    #endregion

    #region General Methods

    private void Initialize() {
        for (int i = 0; i < value.Length; ++i ) {
            InitializeAll( i );
        }
    }

    private void InitializeAll(int index) {
        WavePoolValue wavePoolValue = value[index];
        wavePoolValue.Set( transform );
        wavePoolValue.Initialize();
    }

    public WavePoolValue Get(AIType type) {
        WavePoolValue ret = null;
        for (int i = 0; i < value.Length; ++i) {
            ret = value[i];
            // The first pool with a matching type wins; with no match the result is null.
            if (ret.type != type) continue;
            return ret;
        }
        return null;
    }

    public T Get<T>(AIType type) where T : UnityEngine.Object {
        WavePoolValue wavePoolValue = Get(type);
        if (wavePoolValue == null) return null;
        return wavePoolValue.Get<T>();
    }

    public T Component<T>(AIType type) where T : UnityEngine.Object {
        GameObject gameObject = Get<GameObject>(type);
        if (!gameObject) return null;
        return gameObject.GetComponent<T>();
    }

    #endregion
}

#region Serializable

#region WavePoolValue

[Serializable]
public class WavePoolValue {

    #region Variables

    #region Private

    [NonSerialized]
    private Transform   _transform;

    #endregion

    #region Serialized
    
    /// <summary>
    /// When true, an exhausted pool grows by one instance per request instead of returning null.
    /// </summary>
    public bool expand;

    public int amount;

    [SerializeField]
    private UnityEngine.Object original;

    [SerializeField]
    private AIType _type;

    [SerializeField]
    private List<GameObject> value;

    #endregion

    #endregion

    #region Properties

    public int Count { get { return value.Count; } }
    public AIType type { get { return _type; } }

    #endregion

    #region General Methods

    /// <summary>
    /// Must run before Initialize or CreateNewInstance, which parent new copies to this transform.
    /// </summary>
    public void Set(Transform transform) {
        _transform = transform;
    }

    public void Initialize() {
        GameObject gameObject = null;
        for (int i = 0; i < amount; ++i) {
            gameObject = UnityEngine.Object.Instantiate(original, _transform) as GameObject;
            gameObject.SetActive(false);
            // Each copy starts inactive at the pool's origin, so it stays free until a caller
            // activates it.
            gameObject.transform.localPosition = Vector3.zero;
            value.Add(gameObject);
        }
    }

    public T Component<T>() where T : UnityEngine.Object {
        GameObject gameObject = Get<GameObject>();
        if (!gameObject) return null;
        return gameObject.GetComponent<T>();
    }

    public T Get<T>() where T : UnityEngine.Object {
        T item = GetFromList<T>();
        if (item) return item;
        if (!expand) return null;
        return CreateNewInstance<T>();
    }

    private T GetFromList<T>() where T : UnityEngine.Object {
        // The first copy that is not active, or null when every copy is in use.
        for (int i = 0; i < value.Count; ++i) {
            if (value[i].activeSelf) continue;
            // The as cast yields null for any T other than GameObject, which is the type the
            // callers here request.
            return value[i] as T;
        }
        return null;
    }

    private T CreateNewInstance<T>() where T : UnityEngine.Object {
        GameObject gameObject = UnityEngine.Object.Instantiate(original, _transform) as GameObject;
        gameObject.SetActive(false);
        gameObject.transform.localPosition = Vector3.zero;
        value.Add(gameObject);
        return gameObject as T;
    }
    #endregion
}

#endregion

#endregion
