/*
 * Builds the player's states (init, idle, move, rotate and dead) as State objects whose delegates
 * call the inherited player methods. It registers transitions through Add and Remove in their
 * condition callbacks. AwakeStates must run before any state is used, and it prepares animManager
 * before any delegate can call it. Init fills health and the slider and hands over to idle. Idle
 * and move switch on the left stick, rotate is added while the right stick is held, and dead stops
 * everything.
 */
using UnityEngine;

public class PlayerStateMachine : PlayerMethods
{
    // states
    public State init { get; protected set; }
    public State idle { get; protected set; }
    public State move { get; protected set; }
    public State rotate { get; protected set; }
    public State dead { get; protected set; }

    protected void AwakeStates()
    {
        animManager.Initialize(GetComponentInChildren<Animator>());

        Awake_Init();
        Awake_Idle();
        Awake_Move();
        Awake_Rotate();
        Awake_Dead();
    }

    private void Awake_Init()
    {
        init = new State("Init");

        init.onEnter = delegate
        {
            currentHealth = health;

            InitializeHealthSlider();
        };

        init.onCondition = delegate
        {
            // The delegates read idle, move and the other states only when they run, so states
            // created later in AwakeStates are already set by then.
            Add(idle, init);
        };
    }

    private void Awake_Idle()
    {
        idle = new State("Idle");

        idle.onUpdate = delegate
        {
            animManager.SetSpeed(axisLeft.magnitude);
        };

        idle.onCondition = delegate 
        { 
            // When this dead transition is taken, the remaining checks are skipped for this call.
            if(Add(dead, idle, health == 0))
                return;

            Add(move, idle, axisLeft != Vector3.zero);
            Add(rotate, axisRight != Vector3.zero);

            Add(dead, idle, currentHealth == 0);
        };
    }

    private void Awake_Move()
    {
        move = new State("Move");

        move.onEnter = delegate
        {
            // Move and Rotate read gameplayCamera, so it is looked up on entering both move and
            // rotate.
            gameplayCamera = Finder<LevelManager>.Get<GameplayCamera>();
        };

        move.onUpdate = delegate
        {
            animManager.SetSpeed(axisLeft.magnitude);
        };

        move.onFixedUpdate = delegate
        {
            Move();
        };

        move.onCondition = delegate
        {
            if(Add(dead, move, health == 0))
                return;

            Add(idle, move, axisLeft == Vector3.zero);
            Add(rotate, axisRight != Vector3.zero);

            Add(dead, move, currentHealth == 0);
        };

        move.onExit = delegate
        {
            // Clearing velocity on exit stops the rigidbody from drifting after the stick is
            // released.
            velocity = Vector3.zero;
        };
    }

    private void Awake_Rotate()
    {
        rotate = new State("Rotate");

        rotate.onEnter = delegate
        {
            gameplayCamera = Finder<LevelManager>.Get<GameplayCamera>();
        };

        rotate.onUpdate = delegate
        {
            Rotate();
        };
        rotate.onCondition = delegate
        {
            if(Add(dead, rotate, health == 0))
                return;

            Remove(rotate, axisRight == Vector3.zero);
        };
    }

    private void Awake_Dead()
    {
        dead = new State("Dead");

        dead.onEnter = delegate
        {
            velocity = Vector3.zero;

            animManager.SetSpeed(0f);

            // Idle, move and rotate are all removed here, and the dead state defines no condition
            // of its own.
            Remove(idle);
            Remove(move);
            Remove(rotate);

            GameplayUI gameplayUI = Finder<FinderUI>.instance as GameplayUI;

            gameplayUI.Result(false);
            
            if(null == audioDeathClip)
                return;

            Audio.PlayOneShot_RandomPitch(position, audioDeathClip);
        };
    }
}
