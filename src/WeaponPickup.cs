/*
 * A trigger pickup: when an object tagged as the player enters, it gives that player the pooled
 * weapon with this id as a temporary third-slot weapon, then hides itself.
 */
using UnityEngine;

public class WeaponPickup : MonoBehaviour {

    [SerializeField]
    private WeaponType type;
    [SerializeField]
    private WeaponID id;

    public WeaponID ID {
        get { return id; }
    }

    void OnTriggerEnter(Collider o) {
        if (!o.CompareTag(Tags.Player))
            return;

        Player player = o.GetComponent<Player>();
        player.SetTemporalWeaponSlot3(WeaponPool.Component<Weapon>(id));
        gameObject.SetActive(false);
    }
}
