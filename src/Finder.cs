/*
 * A generic registry component. The most recent instance of each Finder<F> to run Awake becomes
 * the static instance, and its serialized list can be searched by type or by tag. The Find methods
 * search the whole scene instead. Static fields belong to each closed generic type, so
 * Finder<LevelManager> and Finder<FinderUI> each keep their own instance and list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Finder<F> : MonoBehaviour where F : Component
{
    
    [Header ("Finder")]
    [SerializeField]
    protected List<Object> objects = new List<Object> ();

    /// <summary>
    /// Each F has its own pair of statics, and the last Awake overwrites them.
    /// </summary>
    protected static F _baseInstance = null;
    protected static Finder<F> _instance = null;

    public static F baseInstance
    {
        get
        {
            return _baseInstance;
        }
    }
    public static Finder <F> instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Reads through _instance, so every list helper needs an instance of this F to have run Awake
    /// first.
    /// </summary>
    public static List<Object> Objects
    {
        get
        {
            return _instance.objects;
        }
    }

    protected virtual void Awake()
    {
        _baseInstance = this as F;
        _instance = this;
    }
    public static bool Add<T>(T value) where T : Object
    {
        // Refuses duplicates: it returns false and leaves the list unchanged.
        if(Objects.Contains (value))
        {
            return false;
        }
        Objects.Add(value);
        return true;
    }
    public static T Get<T>(string tag) where T : Component
    {
        Component component = null;
        for (int i = 0; i < Objects.Count; i++)
        {
            // Entries of other types cast to null and are skipped; the first entry that is a T and
            // carries the tag is returned.
            component = Objects[i] as T;
            if (null == component)
            {
                continue;
            }
            if (component.CompareTag (tag) == true)
            {
                return component as T;
            }
        }
        return null;
    }
    public static T Get<T>() where T : Component
    {
        // The first registered object of type T, in registration order.
        for (int i = 0; i < Objects.Count; i++)
        {
            if (Objects[i] is T)
            {
                return Objects[i] as T;
            }
        }
        return null;
    }
    public static T Find<T>() where T : Component
    {
        return FindObjectOfType<T>();
    }
    public static T Find<T>(string tag) where T : Component
    {
        // Only the single object Unity returns for the tag is checked, so the result is null if
        // that object lacks a T, even when another tagged object has one.
        GameObject gameObject = GameObject.FindGameObjectWithTag(tag);
        if(null == gameObject)
        {
            return null;
        }
        return gameObject.GetComponent<T>();
    }
}

/// <summary>
/// Gives UI scripts their own Finder statics, separate from LevelManager's.
/// </summary>
public class FinderUI : Finder<FinderUI>
{
    
}
