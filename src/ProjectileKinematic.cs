/*
 * A projectile moved by script rather than physics. Fire sets its damage, aim and deadline. Update
 * advances it at a fixed speed until the deadline, and entering any trigger hides it, spawns a hit
 * effect and damages the other collider if it takes damage. Destroy is virtual so subclasses can
 * act before the object is hidden.
 */
using UnityEngine;

public class ProjectileKinematic : Projectile, IProjectile {

    [SerializeField, Range(1.0f, 25.0f)]
    protected float speed;

    [SerializeField]
    protected Rigidbody physics;
    [SerializeField]
    protected TrailRenderer trail;

    protected int damage;
    protected float lifeTime;
    protected Vector3 start;
    protected Vector3 direction;
    protected Collider col;
    protected LayerMask layer;

    void Awake() {
        // The collider is cached here because Fire reads its bounds.
        col = GetComponent<Collider>();
    }

    #region MonoBehaviour Functions

    void Update() {

        if (Time.time >= lifeTime) {
            Destroy();
        }

        position += transform.forward * Time.deltaTime * speed;
    }

    void OnTriggerEnter(Collider o) {
        // The hit effect below uses the position where contact happened.
        Destroy();

        SpawnHitEffect(position, Quaternion.LookRotation(transform.forward * -1.0f));

        IDamage dmg = o.GetComponent<IDamage>();

        if (dmg == null)
            return;

        // Damage is pushed along the direction given to Fire, not along the current forward.
        dmg.AddDamage(damage, direction);
    }

    #endregion

    public virtual void Destroy() {

        trail.Clear();
        trail.enabled = true;
        gameObject.SetActive(false);
    }

    public void Fire(Vector3 start, Vector3 direction, int damage, float range, LayerMask layer) {
        this.damage = damage;
        this.direction = direction;
        transform.rotation = Quaternion.identity;
        transform.LookAt(transform.TransformPoint(direction), Vector3.up);
        // The start point is pushed half the collider's depth along the new forward.
        position = start + transform.forward * (col.bounds.size.z * 0.5f);

        // The range becomes a travel time: a range of 20 at speed 10 gives a deadline 2 seconds
        // from now.
        lifeTime = Time.time + range / speed;
        this.layer = layer;

        trail.Clear();
        trail.enabled = true;
    }
}
