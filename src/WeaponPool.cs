/*
 * A singleton registry of weapon prefabs in which each entry, keyed by a weapon id, holds one
 * instance. At start, each entry records the pool's transform as its parent and, if flagged,
 * creates its instance at once; otherwise the instance is created on the first lookup. The static
 * Get returns the first entry with a matching id through a linear search, the generic lookups
 * reach into that entry's instance, and ResetWeapon reparents a weapon under the pool and restores
 * its origin and rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponPool : Singleton<WeaponPool> {

    [SerializeField]
    private List<WeaponPoolValue> value;

    public static List<WeaponPoolValue> Value {
        get { return instance.value; }
    }

    #region MonoBehaviour Functions

    void Awake() {
        SetInstance();
    }

    void Start() {
        Initialize();
    }

    #endregion

    void Initialize() {
        for (int i = 0;i < value.Count; i++) {
            InitializeAll(i);
        }
    }

    void InitializeAll(int index) {
        WeaponPoolValue weapon = value[index];

        weapon.Initialize(transform);
    }

    public static WeaponPoolValue Get(WeaponID id) {
        WeaponPoolValue weapon = null;

        for (int i = 0; i < Value.Count; i++) {
            weapon = Value[i];

            if (weapon.ID == id)
                return weapon;
        }

        // An unknown id gives null, and the generic lookups below return null in that case.
        return null;
    }

    public static T Get<T>(WeaponID id) where T : Object {
        WeaponPoolValue weapon = Get(id);
        return weapon == null ? null : weapon.Get<T>();
    }

    public static T Component<T>(WeaponID id) where T : Object {
        GameObject go = Get<GameObject>(id);

        return !go ? null : go.GetComponent<T>();
    }

    public static void ResetWeapon(Weapon weapon) {
        weapon.SetParent(instance.transform, true);
    }
}

[System.Serializable]
public class WeaponPoolValue {

    public bool spawnOnAwake;

    [SerializeField]
    private Object original;
    [SerializeField]
    private WeaponID id;
    [SerializeField]
    private GameObject instance;

    private Transform transform;

    public WeaponID ID {
        get { return id; }
    }

    public void Initialize(Transform transform) {
        this.transform = transform;

        if (!spawnOnAwake)
            return;

        Create();
    }

    public T Component<T>() where T : Object {
        // The instance is created on first use, under the parent recorded by Initialize.
        if (null == instance)
            Create();

        return instance.GetComponent<T>();
    }

    public T Get<T>() where T : Object {
        if (null == instance)
            Create();

        // The instance is a GameObject, so asking for GameObject returns it directly and any other
        // type is looked up as a component.
        return instance is T ? instance as T : instance.GetComponent<T>();
    }

    public void Create() {
        // Each entry keeps a single instance, so repeated lookups return the same object, created
        // inactive at the parent's origin.
        instance = Object.Instantiate(original, transform) as GameObject;
        instance.SetActive(false);
        instance.transform.localPosition = Vector3.zero;
    }
}
