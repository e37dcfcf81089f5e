/*
 * A kinematic projectile that, whenever it is destroyed, first takes an explosion from the pool
 * and blasts it at its position, then runs the base teardown that hides it.
 */
using UnityEngine;

public class ProjectileExplosive : ProjectileKinematic {

    [SerializeField]
    private Explosion.Values explosionValues;

    void Detonate() {
        Explosion instance = Pool.Component<Explosion>(PoolKey.Explosion);

        if (!instance)
            return;

        instance.blastOnEnable = false;
        instance.gameObject.SetActive(true);
        instance.Blast(explosionValues, transform.position);
    }

    public override void Destroy() {
        Detonate();
        base.Destroy();
    }
}
