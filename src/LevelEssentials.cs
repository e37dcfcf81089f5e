/*
 * An asset listing prefabs to create for a level. Spawn makes one "Essentials" parent and
 * instantiates each prefab under it without the (Clone) suffix. For each FinderValue it looks up a
 * component of the same type as the referenced object, on the root or in its children, and
 * registers it in the LevelManager finder list. That registration needs a LevelManager to have run
 * base.Awake first.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelEssentials", menuName = "Custom/Level Essentials")]
public class LevelEssentials : ScriptableObject
{
    [System.Serializable]
    public struct FinderValue
    {
        [SerializeField]
        private bool _inChild;
        [SerializeField]
        private Object _component;

        public bool inChild
        {
            get
            {
                return _inChild;
            }
        }
        public Object component
        {
            get
            {
                return _component;
            }
        }
    }
    [System.Serializable]
    public struct Value
    {
        [SerializeField]
        private FinderValue[] _finderValue;
        [SerializeField]
        private GameObject _gameObject;

        public FinderValue[] finderValue
        {
            get
            {
                return _finderValue;
            }
        }
        public GameObject gameObject
        {
            get
            {
                return _gameObject;
            }
        }

        public bool Spawn(Transform parent)
        {
            GameObject gameObject = Instantiate(_gameObject);
            if (null == gameObject)
            {
                return false;
            }
            gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
            // SetParent keeps world position by default, so the prefab's own placement is
            // preserved.
            gameObject.transform.SetParent(parent);
            Object finder = null;
            for (int i = 0; i < _finderValue.Length; i++)
            {
                if (_finderValue[i].inChild)
                {
                    // GetComponentInChildren checks the root too, so a component on the root is
                    // found either way.
                    finder = gameObject.GetComponentInChildren(_finderValue[i].component.GetType());
                }
                else
                {
                    finder = gameObject.GetComponent(_finderValue[i].component.GetType());
                }
                // Missing components are skipped without error, and Spawn still returns true.
                if (null == finder)
                {
                    continue;
                }
                // Add refuses duplicates, so a component listed twice is registered once.
                Finder<LevelManager>.Add<Object>(finder);
            }
            return true;
        }
    }

    [SerializeField]
    private Value[] _value;

    public Value[] value
    {
        get
        {
            return _value;
        }
    }

    public void Spawn()
    {
        // Each call creates a new parent, so calling Spawn twice produces two full sets.
        GameObject parent = new GameObject("Essentials");
        for (int i = 0; i < _value.Length; i++)
        {
            _value[i].Spawn(parent.transform);
        }
    }
}
