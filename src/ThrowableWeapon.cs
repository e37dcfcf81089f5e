/*
 * A weapon that throws pooled projectiles. Each action takes an object from its configured pool,
 * fires it from the weapon's position and facing through the gravity-projectile interface, plays
 * the action sound and starts a cooldown. A limited count drops only after a successful throw and
 * is shown on the gameplay UI, and Add refills it up to a cap. With the infinite flag set, only
 * the cooldown limits throws.
 */
using UnityEngine;

public class ThrowableWeapon : Weapon {

    [SerializeField]
    private bool infiniteAmount;
    [SerializeField]
    private int amount;
    [SerializeField]
    private int startAmount;
    [SerializeField]
    private int maxAmount;
    [SerializeField]
    private float coolDownTime;
    [SerializeField]
    private LayerMask layer;
    [SerializeField]
    private PoolKey poolKey;

    public bool coolingDown { get; protected set; }

    protected Timer coolDownTimer = new Timer();

    protected PoolValue pool;
    protected GameplayUI gameplayUI;

    public Vector3 forward {
        get { return transform.forward; }
    }

    #region MonoBehaviour Functions

    private void Start() {
        // Any serialized amount is replaced by startAmount. Throw and Add both write to
        // gameplayUI, so they rely on Start having found it.
        amount = startAmount;
        pool = Pool.Get(poolKey);
        gameplayUI = Finder<FinderUI>.instance as GameplayUI;
        gameplayUI.ThrowLabel = amount;
    }

    protected override void Update() {
        base.Update();

        // coolingDown is refreshed only here, once per frame.
        coolingDown = !coolDownTimer.Over();
    }

    #endregion

    public override void WeaponAction1() {
        if (infiniteAmount) {
            InfiniteThrow();
            return;
        }

        Throw();
    }

    bool InternalThrow() {
        if (coolingDown)
            return false;

        GameObject instance = pool.Get<GameObject>();

        // Each early return leaves the cooldown unset, so a failed throw costs nothing.
        if (!instance)
            return false;

        IProjectileGravity projectile = instance.GetComponent<IProjectileGravity>();

        if (projectile == null)
            return false;

        instance.SetActive(true);
        projectile.Fire(position, transform, layer);

        if (audioAction)
            Audio.PlayOneShot_RandomPitch(position, audioAction);

        coolDownTimer.Set(coolDownTime);
        return true;
    }

    void Throw() {
        if (amount == 0 || coolingDown)
            return;

        if (!InternalThrow())
            return;
        // With an amount of 1, a throw leaves 0, and later calls stop at the first check.
        amount = Mathf.Max(amount - 1, 0);
        gameplayUI.ThrowLabel = amount;
    }

    void InfiniteThrow() {
        InternalThrow();
    }

    public void Add(int value) {
        // The total is capped: with amount 3, value 5 and a maximum of 6, the result is 6.
        amount = Mathf.Min(amount + value, maxAmount);
        gameplayUI.ThrowLabel = amount;
    }
}
