/*
 * Base for projectiles: it exposes the transform position as a property and, on a hit, takes a
 * particle effect from the pool and places it at the given point and rotation.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
    
    public Vector3 position {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public virtual void SpawnHitEffect(Vector3 position, Quaternion rotation) {
        ProjectileSFX instance = Pool.Component<ProjectileSFX>(PoolKey.ProjectileSFX);

        // If the pool has nothing to give, no effect is shown.
        if (null == instance)
            return;

        instance.Spawn(position, rotation);
    }
}
