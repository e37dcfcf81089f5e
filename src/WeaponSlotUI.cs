/*
 * One weapon slot on the HUD. Set stores a weapon, shows its icon, and decides whether the ammo
 * text and the timer slider are visible, then refreshes the slot and applies its active state.
 * Update copies the weapon's timer into the slider when its time is positive, and the bullet count
 * into the text when the weapon is a firearm with a negative time. Active shows the highlight ring
 * and prepares the slider range.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WeaponSlotUI {

    private Weapon _weapon;
    private Firearm _firearm;

    [SerializeField]
    private ButtonUI _button;
    [SerializeField]
    private Image _ring;
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Text _indicator;
    [SerializeField]
    private Slider _slider;

    public bool active { get; set; }

    public Weapon value {
        get { return _weapon; }
    }

    public ButtonUI button {
        get { return _button; }
    }

    public Image icon {
        get { return _icon; }
    }

    public Text indicator {
        get { return _indicator; }
    }
    
    public void Set(Weapon weapon, bool active = false) {
        _weapon = weapon;
        _firearm = _weapon as Firearm;

        if (null == weapon)
            _icon.gameObject.SetActive(false);
        else {
            _icon.gameObject.SetActive(true);
            _icon.sprite = _weapon ? weapon.icon : null;
        }

        if (_indicator)
            _indicator.gameObject.SetActive(_firearm && _firearm.Bullets >= 0);

        if (_slider)
            _slider.gameObject.SetActive(_weapon && _weapon.time > 0.0f);

        Update();
        Active(active);
    }
    public void Active(bool active) {
        this.active = active;

        if (this.active && _slider)
        {
            // A timed weapon sets the slider's maximum; any other weapon has its slider zeroed.
            if (_weapon && _weapon.time > 0.0f)
                _slider.maxValue = _weapon.time;
            else
                _slider.value = 0.0f;
        }

        if (null != _ring)
            _ring.gameObject.SetActive(this.active);
    }

    public void GameObjectSetActive(bool value) {
        _button.gameObject.SetActive(value);
    }

    public void Update() {

        if (null == _weapon)
            return;

        if (_weapon.time > 0.0f && _slider)
            _slider.value = _weapon.timer.time;

        // The bullet text changes only when time is negative, so a time of exactly zero updates
        // neither the slider nor the text.
        if (_weapon.time < 0.0f && _firearm && _indicator)
        {
            _indicator.text =  _firearm.Bullets.ToString();
        }
    }
}
