/*
 * An asset type holding a weapon's damage, range and layer mask as read-only values, created from
 * a custom entry in the editor's asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewWeaponData", menuName = "Custom/Weapon Data")]
public class WeaponData : ScriptableDataSelect {

    [SerializeField]
    private int damage;
    [SerializeField]
    private float range;
    [SerializeField]
    private LayerMask layer;

    public int Damage {
        get { return damage; }
    }

    public float Range {
        get { return range; }
    }

    public LayerMask Layer {
        get { return layer; }
    }
}
