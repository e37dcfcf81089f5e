/*
 * A player built on the state machine base. Awake caches physics and the child Listener and sets
 * up the states. Start subscribes to wave completion and adds the initial state, and each Update
 * reads both input axes before the base update runs. Damage and healing keep health between zero
 * and the maximum and copy it to the health slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : PlayerStateMachine, IDamage
{
    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _capsule = GetComponent<CapsuleCollider>();
        listener = GetComponentInChildren<Listener>();
        AwakeStates();
    }
    private void OnEnable()
    {
        // Added in OnEnable and removed in OnDisable, so a disabled player plays no steps and the
        // handler is never added twice.
        listener.onAction += PlayStepsAudio;
    }
    private void OnDisable()
    {
        listener.onAction -= PlayStepsAudio;
    }
    private void Start()
    {
        Initialize();
        Wave wave = Singleton<WaveProperties>.I as Wave;
        wave.onComplete += OnLevelCompleted;
        Add(init);
    }
    private void OnDestroy()
    {
        Wave wave = Singleton<WaveProperties>.I as Wave;
        wave.onComplete -= OnLevelCompleted;
        rJoystick.onPress -= Shoot;
        throwButton.down -= Throw;
    }
    protected override void Update()
    {
        // The axes are sampled before base.Update so that the states read this frame's input.
        axisLeft = GetLeftAxis();
        axisRight = GetRightAxis();
        base.Update();
    }
    public void AddDamage(int value, Vector3 direction)
    {
        currentHealth = Mathf.Max(currentHealth - value, 0);
        healthSlider.value = currentHealth;
        // At zero health, the hurt sound and the HUD are skipped.
        if (currentHealth == 0)
        {
            return;
        }
        Audio.PlayOneShot(position, audioDamgedClip, 1f);
        gameplayUI.ShowHUD();
    }
    public void AddHealth(int value)
    {
        // For example, 80 health plus 30 with a maximum of 100 gives 100.
        currentHealth = Mathf.Min(currentHealth + value, health);
        healthSlider.value = currentHealth;
    }
    public void PlayStepsAudio()
    {
        if(null == audioStepsClip)
        {
            return;
        }
        Audio.PlayOneShot_RandomPitch(position, audioStepsClip);
    }
}
