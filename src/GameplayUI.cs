/*
 * Drives the in-game HUD on top of FinderUI. Awake finds the joysticks, throw button and health
 * slider by tag and registers them with Add. The pause and resume buttons swap the main and pause
 * panels while setting Game.pause. Other code pushes score, monster, wave and throw counts through
 * setters. SetWeapons stores the Player, fills the three weapon slots and sends each slot button's
 * release to the player's matching SetWeaponNAsActive. SetWeapon1-3 refresh one slot and mark it
 * active in the WeaponSlotManagerUI, so they need SetWeapons to have run first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class GameplayUI : FinderUI {
	private Player player;
	private WeaponSlotManagerUI weaponSlotManager;
	private Animator _animator;

	#region Tools / Gameplay
	[Header("Gameplay")]
	[SerializeField]
	private Joystick joystickLeft;
	[SerializeField]
	private JoystickButton joystickRight;
	[SerializeField]
	private ButtonUI throwButton;
	[SerializeField]
	private ButtonUI pausebutton;
	[SerializeField]
	private ButtonUI resumeButton;
	[SerializeField]
	private Slider playerHealthSlider;
	[SerializeField]
	private Image _HUD;
	#endregion

	#region Tools / Others
	[Header("Utility")]
	[SerializeField]
	private Text message;
	[SerializeField]
	private Text waveLabel;
	[SerializeField, FormerlySerializedAs("killsLabel")]
	private Text scoreLabel;
	[SerializeField]
	private Text monstersLabel;
	[SerializeField]
	private Image waveEndlessImage;
	#endregion

	#region Tools / Weapons
	[Header("Weapons")]
	[SerializeField]
	private Text throwLabel;
	#endregion

	#region Tools / Panels/Scripts
	[Header("Panels / Scripts")]
	[SerializeField]
	private GameObject mainPanel;
	[SerializeField]
	private GameObject pausePanel;
	[SerializeField]
	private AmmoUI _ammoUI;
	[SerializeField]
	private ResultUI resultUI;
	#endregion

	#region Tweeners
	private Tweener hudTweener;
	#endregion

	#region Tools / Weapon Slots
	[SerializeField]
	private WeaponSlotUI weaponSlot1 = new WeaponSlotUI();
	[SerializeField]
	private WeaponSlotUI weaponSlot2 = new WeaponSlotUI();
	[SerializeField]
	private WeaponSlotUI weaponSlot3 = new WeaponSlotUI();
	#endregion

	#region PROPERTIES
	public int Score {
		set {
			// Values written while the label is hidden are dropped, so after
			// ShowScoreCounter(true) the old text stays until the next assignment.
			if (!scoreLabel.gameObject.activeSelf)
				return;

			scoreLabel.text = "Score " + value;
		}
	}

	public int Monsters {
		set {
			if (!monstersLabel.gameObject.activeSelf)
				return;

			monstersLabel.text = "Monsters " + value;
		}
	}

	public int ThrowLabel {
		set {
			// Unlike Score and Monsters, this is written whether or not the label is visible.
			throwLabel.text = value.ToString();
		}
	}

	public AmmoUI ammoUI {
		get {
			return _ammoUI;
		}
	}
	#endregion

	// Use this for initialization
	protected override void Awake() {
		base.Awake();

		FindElements();

		_animator = GetComponent<Animator>();
	}

	void OnEnable() {
		// Hides the result panel every time the HUD is enabled.
		resultUI.gameObject.SetActive(false);

		pausebutton.up += PauseOn;
		resumeButton.up += PauseOff;
	}

	void OnDisable() {
		pausebutton.up -= PauseOn;
		resumeButton.up -= PauseOff;
	}

	void OnDestroy() {
		weaponSlot1.button.up -= SetWeapon1;
		weaponSlot2.button.up -= SetWeapon2;
		weaponSlot3.button.up -= SetWeapon3;
	}

	// Update is called once per frame
	void Update() {
		if (weaponSlot3 != null) {
			weaponSlot3.Update();
		}
	}

	private void FindElements() {
		joystickLeft = Find<Joystick>(Tags.JoystickLeft);
		joystickRight = Find<JoystickButton>(Tags.JoystickRight);
		throwButton = Find<ButtonUI>(Tags.ThrowButton);
		playerHealthSlider = Find<Slider>(Tags.PlayerHealthSlider);

		Add(joystickLeft);
		Add(joystickRight);
		Add(throwButton);
		Add(playerHealthSlider);
	}

	/// <summary>
	/// Game.pause is set first and then read back, so the main panel is shown exactly when the game
	/// runs and the pause panel exactly when it is paused.
	/// </summary>
	private void Pause(bool value) {
		Game.pause = value;

		mainPanel.SetActive(!Game.pause);
		pausePanel.SetActive(Game.pause);
	}

	private void PauseOn() { Pause(true); }
	private void PauseOff() { Pause(false); }

	/// <summary>
	/// Hides the main panel and lets ResultUI show the win or loss screen; Continue reverses both
	/// steps.
	/// </summary>
	public void Result(bool levelCompleted) {
		mainPanel.SetActive(false);

		resultUI.Open(levelCompleted);
	}

	public void Continue() {
		mainPanel.SetActive(true);

		resultUI.gameObject.SetActive(false);
	}

	public void SetWave(int current, int last = -1) {
		// Leaving last at -1 selects endless mode: SetWave(4) shows "Wave 4/" with the endless
		// image, while SetWave(4, 10) shows "Wave 4/10" and hides the image.
		bool endless = last == -1;

		waveEndlessImage.gameObject.SetActive(endless);

		if (endless) {
			waveLabel.text = string.Format("Wave {0}/", current);
		}
		else {
			waveLabel.text = string.Format("Wave {0}/{1}", current, last);
		}
	}

	public void ShowMessage(string text) {
		message.text = text;
		_animator.SetTrigger("Message");
	}

	public void ShowScoreCounter(bool value) {
		scoreLabel.gameObject.SetActive(value);
	}

	public void ShowMonsterCounter(bool value) {
		monstersLabel.gameObject.SetActive(value);
	}
	
	public void ShowHUD() {
		// Completes a fade that is still running before restarting, so the old tween does not keep
		// writing the colour next to the new one.
		if (hudTweener != null && hudTweener.IsPlaying())
			hudTweener.Complete();

		// Flashes the HUD at 30% opaque white, then fades it to fully transparent over 2 seconds,
		// slowing toward the end.
		_HUD.color = new Color(1, 1, 1, 0.3f);
		hudTweener = _HUD.DOColor(Color.clear, 2).SetEase(Ease.OutCubic);
	}

	public void SetWeapons(Player player) {
		this.player = player;

		weaponSlot1.Set(player.WeaponSlot1);
		weaponSlot2.Set(player.WeaponSlot2);
		weaponSlot3.Set(player.WeaponSlot3);

		// The order of this array sets the indices 0, 1 and 2 that SetWeapon1-3 pass to SetActive.
		weaponSlotManager = new WeaponSlotManagerUI(new WeaponSlotUI[] { weaponSlot1, weaponSlot2, weaponSlot3 });

		weaponSlot1.button.up += this.player.SetWeapon1AsActive;
		weaponSlot2.button.up += this.player.SetWeapon2AsActive;
		weaponSlot3.button.up += this.player.SetWeapon3AsActive;
	}

	public void SetWeapon1() {
		// Re-reads the slot from the stored player in case its weapon changed, then marks index 0
		// as active.
		weaponSlot1.Set(player.WeaponSlot1);
		weaponSlotManager.SetActive(0);
	}

	public void SetWeapon2() {
		weaponSlot2.Set(player.WeaponSlot2);
		weaponSlotManager.SetActive(1);
	}

	public void SetWeapon3() {
		weaponSlot3.Set(player.WeaponSlot3);
		weaponSlotManager.SetActive(2);
	}
}
