/*
 * A physics-driven thrown projectile. Enabling it zeroes its rigidbody motion. Fire places it at
 * the start point, faces it along the origin's forward, sets a launch velocity from a forward part
 * and an upward part, and restarts its trail.
 */
using UnityEngine;

public class ProjectileGrenade : Projectile, IProjectileGravity {

    [SerializeField]
    protected Vector3 force;

    [SerializeField]
    protected Rigidbody physics;
    [SerializeField]
    protected TrailRenderer trail;

    protected Vector3 start;
    protected Vector3 direction;

    public Vector3 velocity {
        get { return physics.velocity; }
        set { physics.velocity = value; }
    }

    public Vector3 angularVelocity {
        get { return physics.angularVelocity; }
        set { physics.angularVelocity = value; }
    }

    protected virtual void OnEnable() {
        velocity = Vector3.zero;
        angularVelocity = Vector3.zero;
    }

    public void Fire(Vector3 start, Transform origin, LayerMask layer) {
        direction = origin.forward;

        position = start;
        transform.rotation = Quaternion.identity;
        // Rotation is reset first so that, given uniform scale, the transformed point lies along
        // direction from the current position.
        transform.LookAt(transform.TransformPoint(direction), Vector3.up);

        // force.x is not used; with force (0, 5, 10), the projectile gets 10 along its aim plus 5
        // straight up.
        velocity = transform.forward * force.z + Vector3.up * force.y;

        trail.Clear();
        trail.enabled = true;
    }
}
