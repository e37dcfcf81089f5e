/*
 * Fires pooled projectiles for a weapon, limited by an ammo count and a cooldown. WeaponAction1
 * and the public Shoot(float) each take an object from the pool fetched in Start, activate it,
 * call its IProjectile.Fire, play the action sound, restart the cooldown timer and spend a bullet
 * unless the count is negative. Update recomputes coolingDown from the timer every frame. That
 * flag, or a bullet count of zero, blocks a shot.
 */
using UnityEngine;

public class Firearm : Weapon {

    #region Variables

    #region Protected

    protected PoolValue         pool;
    protected Timer coolDownTimer = new Timer();

    #endregion

    #region Serialized

    [Header("Firearm")]
    [SerializeField]
    protected int               bullets;

    [SerializeField]
    protected int               maxBullets;

    [SerializeField]
    private float               range;

    [SerializeField]
    protected float             fireRate;

    [SerializeField]
    private LayerMask           layer;

    [SerializeField]
    private PoolKey             poolKey;

    [SerializeField]
    protected Transform         barrelPoint;

    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Refreshed only in Update, so a shot sees the value from the last Update, not a timer set by
    /// an earlier shot in the same frame.
    /// </summary>
    public bool					coolingDown { get; protected set; }

    public int                  Bullets     { get { return bullets; } }
    public int                  MaxBullets  { get { return maxBullets; } }
    public Vector3              forward     { get { return transform.forward; } }

    #endregion

    #region Unity

    void Start() {
        pool        = Pool.Get( poolKey );
    }

    protected override void Update() {
        base.Update();
        coolingDown = !coolDownTimer.Over( false );
    }

    #endregion

    #region Action

    public override void WeaponAction1() {
        Shoot();
    }

    #endregion

    #region General Methods

    protected void InternalShoot() {
        if( coolingDown || bullets == 0 ) {
            return;
        }

        // When no projectile can be fetched, the method returns before the cooldown and bullet
        // updates, so a failed shot costs neither.
        GameObject item = pool.Get<GameObject>();

        if (!item) return;

        IProjectile itemProjectile = item.GetComponent<IProjectile>();

        if( itemProjectile == null ) {
            return;
        }

        item.SetActive( true );
        itemProjectile.Fire( barrelPoint.position, forward, damage, range, layer );

        Audio.PlayOneShot_RandomPitch(position, audioAction);

        coolDownTimer.Set( fireRate );
        // A negative count is never decremented and never reaches the zero check, so it acts as
        // unlimited ammo; a count of 3 goes to 2, and Max keeps it from going under 0.
        if (bullets < 0) return;
        bullets = Mathf.Max(0, bullets - 1);
    }

    protected void Shoot() {
		InternalShoot();
    }

	public void Shoot(float inaccuracy) {
		if (coolingDown || bullets == 0) return;

		GameObject item = pool.Get<GameObject>();

		if (!item) return;

		IProjectile itemProjectile = item.GetComponent<IProjectile>();

		if (itemProjectile == null) {
			return;
		}

		item.SetActive(true);

		// Each axis offset is drawn from [-inaccuracy, inaccuracy]; with 0.1 and forward (0,0,1)
		// the direction could be (0.05,0,0.93), added without renormalizing and with no vertical
		// spread.
		float spreadX = Random.Range(-inaccuracy, inaccuracy);
		float spreadZ = Random.Range(-inaccuracy, inaccuracy);
		Vector3 spread = new Vector3(spreadX, 0, spreadZ);

		itemProjectile.Fire(position, forward + spread, damage, range, layer);

		Audio.PlayOneShot_RandomPitch(position, audioAction);

		coolDownTimer.Set(fireRate);
		if (bullets < 0) return;
		bullets = Mathf.Max(0, bullets - 1);
	}

    public void AddAmmo( int value ) {
        // Clamped at maxBullets: 8 + 5 with a max of 10 gives 10.
        bullets = Mathf.Min( bullets + value, maxBullets );
	}
    #endregion
}
