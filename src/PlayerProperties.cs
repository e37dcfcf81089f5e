/*
 * Holds the player's inspector settings, runtime references and weapon slots. It also exposes
 * derived state that the other player classes read: whether the player is alive, whether weapon
 * switching is locked, and transform and rigidbody values wrapped as properties.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class PlayerProperties : StateMachine
{
    [Header("Properties")]
    [SerializeField] protected int health;
    [SerializeField] protected float speed;
    [SerializeField] protected LayerMask wallLayer;
    [SerializeField] protected Transform handPoint;
    
    [Header("Audio")]
    [SerializeField, FormerlySerializedAs("audioSteps")] protected AudioClip audioStepsClip;
    [SerializeField, FormerlySerializedAs("audioDamged")] protected AudioClip audioDamgedClip;
    [SerializeField, FormerlySerializedAs("audioDeath")] protected AudioClip audioDeathClip;

    // properties
    public Rigidbody _rigidbody { get; protected set; }
    public CapsuleCollider _capsule { get; protected set; }

    public Joystick lJoystick { get; protected set; }
    public JoystickButton rJoystick { get; protected set; }

    public Weapon activeWeapon { get; protected set; }

    protected float currentHealth;

    // variables
    protected Vector3 axisLeft;
    protected Vector3 axisRight;

    protected Listener listener;
    protected GameplayCamera gameplayCamera;
    protected ButtonUI throwButton;
    protected Slider healthSlider;

    protected GameplayUI gameplayUI;

    protected Weapon weaponSlot1;
    protected Weapon weaponSlot2;
    protected Weapon weaponSlot3;
    protected ThrowableWeapon throwable;

    public int WeaponSlots
    {
        get { return 3; }
    }

    public bool alive
    {
        // The player is alive only while currentHealth is above zero, so a negative value also
        // counts as dead.
        get { return currentHealth > 0; }
    }

    public bool lockWeapon
    {
        get 
        {
            if (null == activeWeapon)
                return false;

            // Switching is locked only when slot 3 holds the active weapon and its time is above
            // zero; for example, time 2 locks and time 0 frees it. With no active weapon, nothing
            // is locked.
            bool isTemporal = activeWeapon == weaponSlot3;
            bool isTime = activeWeapon.time > 0f;
            return isTemporal && isTime; 
        }
    }

    public Vector3 center
    {
        // This point is one unit above the transform position, and the wall box cast starts from
        // it.
        get { return position + Vector3.up; }
    }

    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Vector3 forward
    {
        get { return transform.forward; }
    }

    public Vector3 velocity
    {
        // Reads and writes go straight to _rigidbody, which must be assigned before velocity is
        // used.
        get { return _rigidbody.velocity; }
        set { _rigidbody.velocity = value; }
    }

    public Weapon WeaponSlot1 { get { return weaponSlot1; } }
    public Weapon WeaponSlot2 { get { return weaponSlot2; } }
    public Weapon WeaponSlot3 { get { return weaponSlot3; } }
    public ThrowableWeapon ThrowableSlot { get { return throwable; } }

}
