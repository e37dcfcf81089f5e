/*
 * When destroyed, takes an Explosion from the pool, blasts it at this position with this object's
 * values, and then deactivates this object.
 */
using UnityEngine;

public class ExplosiveDamageable : Damageable
{
    [SerializeField]
    protected Explosion.Values explosionValues = new Explosion.Values();
    protected override void Destroy()
    {
        Explosion explosion = Pool.Component<Explosion>(PoolKey.Explosion);
        if (!explosion)
        {
            return;
        }
        // Cleared before SetActive so that OnEnable does not start a second blast with the stored
        // values.
        explosion.blastOnEnable = false;
        explosion.gameObject.SetActive(true);
        explosion.Blast(explosionValues, transform.position);
        base.Destroy();
    }
}
