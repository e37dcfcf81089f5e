using UnityEngine;

/// <summary>
/// Enemy behaviour split as the player's: properties, then animator, then these methods, then the
/// state machine on top.
/// </summary>
public class AIMethods : AIAnimator
{
    /// <summary>
    /// The player is in front when the cosine to it is above this: 60 degrees either side.
    /// </summary>
    private const float viewCone = 0.5f;
    /// <summary>
    /// Degrees per second a sweeper turns.
    /// </summary>
    private const float sweepSpeed = 90f;

    protected virtual void Awake()
    {
        navigation = GetComponent<UnityEngine.AI.NavMeshAgent>();
        firearm = GetComponentInChildren<Firearm>();
        animManager.Initialize(GetComponentInChildren<Animator>());
        sightRange = normalSightRange;
    }

    protected virtual void OnEnable()
    {
        player = Finder<LevelManager>.Get<Player>();
        aggro = !sweep;
        aggroTimer.Set(0f);
    }

    protected override void Update()
    {
        sightRange.Update(player.position, position);
        fallbackRange.Update(player.position, position);
        attackRange.Update(player.position, position);

        // Only a sweeper loses aggro, aggroTime seconds after its last hit.
        if (sweep && aggroTimer.Over())
            aggro = false;

        Vector3 direction = Flat(player.position - position).normalized;
        bool inFront = Vector3.Dot(Flat(transform.forward).normalized, direction) > viewCone;
        playerOnSight = player.alive && sightRange.inside && inFront;

        base.Update();
    }

    protected void Sweep()
    {
        transform.rotation *= Quaternion.Euler(0f, sweepSpeed * Time.deltaTime, 0f);
    }

    protected void RotateTowardsPlayer()
    {
        Vector3 direction = Flat(player.position - position);
        if (direction == Vector3.zero)
            return;

        transform.rotation = Quaternion.LookRotation(direction);
    }

    protected void SpawnItem()
    {
        LevelManager levelManager = Finder<LevelManager>.instance as LevelManager;
        // Only read: LevelManager.Update already runs this timer.
        if (levelManager.itemDropTimer.time > 0f)
            return;

        for (int i = 0; i < itemDrops.Length; i++)
        {
            if (!itemDrops[i].Spawn())
                continue;

            // The item pools are keyed by the ItemType names.
            PoolKey key = (PoolKey)System.Enum.Parse(typeof(PoolKey), itemDrops[i].type.ToString());
            Item item = Pool.Component<Item>(key);
            if (item)
            {
                item.transform.position = position;
                item.gameObject.SetActive(true);
                levelManager.ItemDropped();
            }
            return;
        }
    }

    protected void SpawnLimbExplosion()
    {
        ProjectileSFX sfx = Pool.Component<ProjectileSFX>(PoolKey.LimbExplosion);
        if (sfx)
            sfx.Spawn(position, transform.rotation);
    }

    private static Vector3 Flat(Vector3 vector)
    {
        return new Vector3(vector.x, 0f, vector.z);
    }
}
