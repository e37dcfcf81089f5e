/*
 * Holds the array of weapon pickups, which FindWeaponPickups refills from the active pickups on
 * this object and its children.
 */
using UnityEngine;

public class WeaponPickupManager : MonoBehaviour {

    [SerializeField]
    private WeaponPickup[] weapon;

    public WeaponPickup[] Weapon {
        get { return weapon; }
    }

    public void FindWeaponPickups() {
        weapon = GetComponentsInChildren<WeaponPickup>();
    }
}
