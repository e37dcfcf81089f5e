/*
 * Drives an enemy's behaviour as a set of State objects, each built once in Awake from enter,
 * update, condition and exit delegates. OnEnable adds Init, whose condition hands over to Follow
 * or Idle depending on sweep. From there each state's onCondition tests range, aggro, player and
 * health checks and calls Add or Remove with a bool, where the three-argument Add names the state
 * it is called from. Rotate and Sweep are added with the two-argument Add next to a movement
 * state, and that state's onExit removes Rotate and, when aggro is false, Sweep. Dead and Detonate
 * end the enemy: they count the kill, deactivate the GameObject and remove themselves.
 */
using UnityEngine;

public class AIStateMachine : AIMethods
{
    /// <summary>
    /// The nine states are assigned once in Awake and never replaced, so the same State objects,
    /// and the delegates that capture this instance, are reused every time the enemy is enabled
    /// again.
    /// </summary>
    public State initState { get; private set; }
    public State idleState { get; private set; }
    public State sweepState { get; private set; }
    public State rotateState { get; private set; }
    public State followState { get; private set; }
    public State fallBackState { get; private set; }
    public State attackState { get; private set; }
    public State deadState { get; private set; }
    public State detonateState { get; private set; }
    /// <summary>
    /// Shared by the Shooting state's enter and update delegates; it is set afresh on every entry,
    /// so a shot never uses a countdown left over from an earlier attack.
    /// </summary>
    private Timer attackTimer = new Timer();

    protected override void Awake()
    {
        base.Awake();

        initState = Awake_Init();
        idleState = Awake_Idle();
        sweepState = Awake_Sweep();
        rotateState = Awake_Rotate();
        followState = Awake_Follow();
        fallBackState = Awake_Fallback();
        attackState = Awake_Shooting();
        deadState = Awake_Dead();
        detonateState = Awake_Detonate();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Adding initState on every enable restarts the enemy from Init after Dead or Detonate has
        // deactivated it, and Init restores currentHealth from health.
        Add(initState);
    }

    // ***************************************************************
    // STATES
    // ***************************************************************

    // ---------------------------------------------------------------
    // INIT
    // ---------------------------------------------------------------
    private State Awake_Init()
    {
        return new State("Init")
        {
            onEnter = delegate() {
                currentHealth = health;

                // With sweep set, the enemy starts with fallback and attack ranges off and the
                // reduced unsightRange; Sweep turns them back on only while the player is sighted
                // with aggro.
                if(sweep){
                    fallbackRange.active = false;
                    attackRange.active = false;
                    sightRange = unsightRange;
                }
            },
            onCondition = delegate() {
                // Since sweep and !sweep are opposite, exactly one of these two transitions fires:
                // Follow for non-sweeping enemies, Idle for sweeping ones.
                Add(followState, initState, !sweep);
                Add(idleState, initState, sweep);
            }
        };
    }

    // ---------------------------------------------------------------
    // IDLE
    // ---------------------------------------------------------------
    private State Awake_Idle()
    {
        return new State("Idle")
        {
            onEnter = delegate(){
                // Warp is given the enemy's current position on every entry into Idle; Follow's
                // onExit does the same.
                navigation.Warp(position);
            },
            onCondition = delegate() {

                // Each condition below is tested on every check, so several Adds can fire
                // together; this one adds Sweep next to Idle, while the three-argument calls name
                // Idle as the state they come from.
                bool hasSeenPlayer = sightRange.inside && player.alive;

                Add(sweepState, hasSeenPlayer);
                
                bool enemyTooClose = fallbackRange.inside && aggro;

                Add(fallBackState, idleState, enemyTooClose);

                bool enemyInSight = sightRange.inside && aggro && player.alive;
              
                Add(followState, idleState, enemyInSight);

                // Only Shooter and Explosive behaviours have an attack transition; any other
                // behaviour never leaves Idle through attackRange.
                switch (behaviour)
                {
                    case AIBehaviour.Shooter :
                        Add(attackState, attackRange.inside && aggro);
                        break;

                    case AIBehaviour.Explosive :
                        Add(detonateState, attackRange.inside && aggro);
                        break;

                    default : 
                        break;
                }

                // Death is tested last and requires currentHealth to equal zero exactly.
                Add(deadState, 0 == currentHealth);
            }
        };
    }

    // ---------------------------------------------------------------
    // SWEEP
    // ---------------------------------------------------------------
    private State Awake_Sweep()
    {
        return new State("Sweep")
        {
            onUpdate = delegate() {
                Sweep();

                // Sweep has no condition delegate, so it stays until another state removes it.
                // Sighting the player with aggro switches to normalSightRange and activates attack
                // and fallback ranges; losing either reverts all three.
                bool sighted = playerOnSight && aggro;

                sightRange = (sighted) ? normalSightRange : unsightRange;

                attackRange.active = sighted;

                fallbackRange.active = sighted;
            }
        };  
    }

    // ---------------------------------------------------------------
    // ROTATE
    // ---------------------------------------------------------------
    private State Awake_Rotate()
    {
        return new State("Rotate")
        {
            onUpdate = delegate(){
                // Rotate only turns toward the player each update; Follow, Fallback and Shooting
                // add it and remove it again in their onExit.
                RotateTowardsPlayer();
            }
        };
    }

    // ---------------------------------------------------------------
    // FOLLOW
    // ---------------------------------------------------------------
    private State Awake_Follow()
    {
        return new State("Follow")
        {
            onEnter = delegate(){
                animManager.SetWalk(true);
            },
            onUpdate = delegate() {

                // The destination is reset to the player's current position every update, so the
                // path tracks a moving player.
                navigation.SetDestination(player.position);

            },
            onCondition = delegate(){
                // Check if enemy lost sight of player :
                Add(sweepState, !aggro && sweep);

                // Checks if enemy currently sees the player :
                Add(rotateState, playerOnSight || !sweep);

                // Checks if the player is outside sight range :
                bool lostSight = !sightRange.inside || !player.alive && sweep;
              
                // && binds tighter than ||, so lostSight is !sightRange.inside || (!player.alive
                // && sweep): with the player inside sight range but dead, a non-sweeping enemy
                // stays in Follow and a sweeping one goes to Idle.
                Add(idleState, followState, lostSight);

                // Check if the player is within attack range, attack him :
                bool shootPlayer = attackRange.inside && player.alive;

                // shootPlayer requires a living player, while Idle's attack check requires aggro
                // instead.
                switch (behaviour)
                {
                    case AIBehaviour.Shooter :
                        Add(attackState, shootPlayer);
                        break;

                    case AIBehaviour.Explosive :
                        Add(detonateState, shootPlayer);
                        break;

                    default : 
                        break;
                }

                // Death :
                Add(deadState, 0 == currentHealth);
            },
            onExit = delegate(){
                animManager.SetWalk(false);

                navigation.Warp(position);

                // Rotate is always removed here, Sweep only when aggro is false.
                Remove(rotateState);

                Remove(sweepState, !aggro);
            }
        };
    }

    // ---------------------------------------------------------------
    // FALLBACK
    // ---------------------------------------------------------------
    private State Awake_Fallback()
    {
        return new State("Fallback")
        {
            onEnter = delegate(){
                // Give up checking if player just standing there according
                //   to reset timer limit from taking damage
                Add(sweepState, !aggro);

                animManager.SetWalk(true);
            },
            onUpdate = delegate() {

                // The destination lies fallbackRange.outter units from the enemy, straight away
                // from the player: enemy at (0,0,0), player at (3,0,4) and outter 10 give
                // direction (-0.6,0,-0.8) and destination (-6,0,-8). Recomputed every update, it
                // keeps moving ahead of the enemy; if both positions coincide, normalized yields
                // zero and the destination is the enemy's own position.
                Vector3 moveAway = position + (position - player.position).normalized * fallbackRange.outter;

                navigation.SetDestination(moveAway);

            },

            onCondition = delegate(){
                // Checks if enemy currently sees the player :
                Add(rotateState, playerOnSight || !sweep);

                // Player went outside fallback range
                Add(idleState, fallBackState, !fallbackRange.inside && sweep);
                // Leaving the fallback range returns a sweeping enemy to Idle and a non-sweeping
                // one to Follow; only one of the two can fire.
                Add(followState, fallBackState, !fallbackRange.inside && !sweep);

                // Check if the player is within attack range, attack him :
                // enemy could reach attack state even before reaching fallback outter range
                // fallback happens between attackRange and fallbackRange
                bool shootPlayer = attackRange.inside && player.alive; 

                switch (behaviour)
                {
                    case AIBehaviour.Shooter :
                        Add(attackState, shootPlayer);
                        break;

                    case AIBehaviour.Explosive :
                        Add(detonateState, shootPlayer);
                        break;

                    default : 
                        break;
                }

                // Death :
                Add(deadState, 0 == currentHealth);
            },
            onExit = delegate(){
                // Unlike Follow's exit, no Warp happens here.
                animManager.SetWalk(false);

                Remove(rotateState);

                Remove(sweepState, !aggro);
            }
        };
    }

    // ---------------------------------------------------------------
    // ATTACK
    // ---------------------------------------------------------------
    private State Awake_Shooting()
    {
        return new State("Shooting")
        {
            onEnter = delegate(){
                attackTimer.Set(attackInterval);
            },
            onUpdate = delegate() {

                // A shot plays the attack animation and fires with inaccuracy only on the updates
                // where attackTimer.Over(true) returns true.
                if(attackTimer.Over(true)){
                    animManager.TriggerAttack();
                    firearm.Shoot(inaccuracy);
                }

            },
            onCondition = delegate(){
                // Check if enemy lost sight of player :
                Add(sweepState, !aggro);

                // Checks if enemy currently sees the player :
                Add(rotateState, playerOnSight || !sweep);

                bool lostSight = !attackRange.inside || !player.alive;

                // Shooting is removed without naming a state to replace it, unlike the
                // three-argument Add calls elsewhere.
                Remove(attackState, lostSight);

                // Death :
                Add(deadState, 0 == currentHealth);
            },
            onExit = delegate(){
                Remove(rotateState);

                Remove(sweepState, !aggro);
            }
        };
    }

    private State Awake_Detonate()
    {
        var state = new State("Detonate");

        state.onEnter = delegate() {
            // If the pool yields no Explosion, onEnter returns before anything else: the enemy
            // stays active, no kill is counted, and onCondition still removes this state.
            var item = Pool.Component<Explosion>(PoolKey.Explosion);
            if(!item){
                return;
            }
            if(audioExplosionClip) {
                Audio.PlayOneShot_RandomPitch(position, audioExplosionClip);
            }

            // The flag is cleared before SetActive(true), so it is already false while the item
            // activates; the blast is then triggered explicitly with this enemy's explosion
            // settings and position.
            item.blastOnEnable = false;
            item.gameObject.SetActive(true);
            item.Blast( explosion, position );

            // Deactivating does not stop this delegate; the limb spawn, wave kill and Clear below
            // still run in the same call.
            gameObject.SetActive(false);

            SpawnLimbExplosion();

            // Detonate counts only the wave kill; unlike Dead there is no LevelManager kill,
            // camera shake or item spawn.
            var wave = Singleton<WaveProperties>.I as Wave;
            wave.AddKill();

            Clear();
        };

        state.onCondition = delegate() {
            Remove( state );
        };

        return state;
    }
    // ---------------------------------------------------------------
    // DEAD
    // ---------------------------------------------------------------
    private State Awake_Dead()
    {
        var state = new State("Dead");

        state.onEnter = delegate(){
            var rootCamera = Finder<LevelManager>.Get<RootCamera>();
            rootCamera.Shake();
            Audio.PlayOneShot_RandomPitch(position, audioDeathClip);

            var levelManager = Finder<LevelManager>.instance as LevelManager;
            levelManager.AddKill(_type);

            Wave wave = Singleton<WaveProperties>.I as Wave;
            wave.AddKill();

            // As in Detonate, deactivation comes before the item and limb spawns, which still run
            // in this call.
            gameObject.SetActive(false);

            SpawnItem();

            SpawnLimbExplosion();

            Clear();
        };

        state.onCondition = delegate(){
            Remove(state);
        };

        return state;
    }
}
