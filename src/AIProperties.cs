using UnityEngine;

public class AIProperties : StateMachine
{
    [Header("Properties")]
    [SerializeField] protected AIType _type;
    [SerializeField] protected AIBehaviour behaviour;
    [SerializeField] protected int health;
    /// <summary>
    /// A sweeper turns on the spot until hurt; any other enemy always has aggro.
    /// </summary>
    [SerializeField] protected bool sweep;
    [SerializeField] protected float attackInterval;
    [SerializeField] protected float inaccuracy;
    /// <summary>
    /// Seconds a hurt sweeper keeps its aggro.
    /// </summary>
    [SerializeField] protected float aggroTime;

    [Header("Rings")]
    [SerializeField] protected Ring normalSightRange = new Ring();
    [SerializeField] protected Ring unsightRange = new Ring();
    [SerializeField] protected Ring fallbackRange = new Ring();
    [SerializeField] protected Ring attackRange = new Ring();

    [Header("Explosion")]
    [SerializeField] protected Explosion.Values explosion;

    [Header("Items")]
    [SerializeField] protected ItemDrop[] itemDrops = new ItemDrop[0];

    [Header("Audio")]
    [SerializeField] protected AudioClip audioExplosionClip;
    [SerializeField] protected AudioClip audioDeathClip;

    // variables
    /// <summary>
    /// Clamped at zero, so the dead state's exact check holds.
    /// </summary>
    protected int currentHealth;
    /// <summary>
    /// The sight ring in use, normalSightRange or unsightRange.
    /// </summary>
    protected Ring sightRange;

    protected UnityEngine.AI.NavMeshAgent navigation;
    protected Firearm firearm;
    protected Player player;

    protected bool aggro;
    protected bool playerOnSight;
    protected Timer aggroTimer;

    public Vector3 position
    {
        get { return transform.position; }
    }
}
