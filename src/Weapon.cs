/*
 * Base for a held weapon. If its configured time is non-negative, a countdown starts on each
 * enable, and Update calls the onTimerOver callback once that countdown is over. The primary
 * action plays a sound and an animation trigger. Saw-type weapons damage anything that enters
 * their trigger while the action flag, toggled by SetActionActive and UnsetActionActive, is set.
 * SetParent reattaches the weapon and can restore its local origin and its starting rotation.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
    
    public delegate void OnTimerOver();

    public OnTimerOver onTimerOver;

    [Header("Weapon Fields")]

    [SerializeField]
    protected int damage;
    [SerializeField]
    protected float _time;
    [SerializeField]
    protected WeaponType type;
    [SerializeField]
    protected WeaponID id;
    [SerializeField]
    protected AudioClip audioAction;
    [SerializeField]
    protected Sprite _icon;

    Timer _timer = new Timer();

    private Animator _animator;
    private bool _actionActive;

    private Quaternion startRotation;

    public float time {
        get { return _time; }
    }

    public bool activeSelf {
        get { return gameObject.activeSelf; }
    }

    public WeaponType Type {
        get { return type; }
    }

    public WeaponID ID {
        get { return id; }
    }

    public Timer timer {
        get { return _timer; }
    }

    public Sprite icon {
        get { return _icon; }
    }

    public Vector3 position {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Vector3 localPosition {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    public Quaternion rotation {
        get { return transform.rotation; }
        set { transform.rotation = value; }
    }

    protected virtual void Awake() {
        _timer = new Timer();
        _animator = GetComponent<Animator>();
        // This is the world rotation at Awake, which SetParent restores later.
        startRotation = transform.rotation;
    }

    protected virtual void OnEnable() {

        // A negative time turns the countdown off; Update checks the same condition.
        if (_time < 0.0f)
            return;

        _timer.Set(_time);
    }

    protected virtual void Update() {

        if (_time < 0.0f)
            return;

        if (!_timer.Over())
            return;

        if (onTimerOver != null)
            onTimerOver();
    }

    void OnTriggerEnter(Collider o) {
        if (type != WeaponType.Saw || !_actionActive)
            return;

        IDamage dmg = o.GetComponent<IDamage>();

        if (dmg == null)
            return;

        // Saw damage is applied with no direction.
        dmg.AddDamage(damage, Vector3.zero);
    }

    public void SetActionActive() {
        _actionActive = true;
    }

    public void UnsetActionActive() {
        _actionActive = false;
    }

    public virtual void WeaponAction1() {
        // An Animator is required, and presses are ignored while the action flag is set.
        if (null != _animator && !_actionActive) {
            Audio.PlayOneShot_RandomPitch(position, audioAction);
            _animator.SetTrigger("Action");
        }
    }
    
    public void SetParent(Transform value, bool reset = false) {
        transform.SetParent(value);

        if (!reset)
            return;

        localPosition = Vector3.zero;
        // This sets the world rotation, so the weapon gets the world orientation it had at Awake.
        rotation = startRotation;
    }

    public void SetActive(bool value) {
        gameObject.SetActive(value);
    }
}
