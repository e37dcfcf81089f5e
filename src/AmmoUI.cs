/*
 * Shows a panel offering an ammo refill for watching an ad. The button subscribes to
 * Game.onAdPlayed, requests the ad and hides the panel; when the ad ends, the third weapon slot's
 * firearm gains MaxBullets ammo and the game is unpaused. Open and Close animate the Image fill
 * over animSpeed seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AmmoUI : MonoBehaviour {
	private Image image;
	[SerializeField]
	private ButtonUI watchAdButton;
	private float animSpeed = 0.5f;

	void Awake() {
		image = GetComponent<Image>();
	}

	void OnEnable() {
		watchAdButton.up += WatchAd;
	}

	void OnDisable() {
		watchAdButton.up -= WatchAd;
	}

	private void WatchAd() {
		Game.onAdPlayed += InternalWatchAd;
		Game.LoadAd(true);

		gameObject.SetActive(false);
    }

	private void InternalWatchAd() {
		// Unsubscribes first, so a later ad does not grant ammo again through this handler.
		Game.onAdPlayed -= InternalWatchAd;

		Player player = Finder<LevelManager>.Get<Player>();

		Firearm weapon = player.WeaponSlot3 as Firearm;

		weapon.AddAmmo(weapon.MaxBullets);

		Close();
		Game.pause = false;
	}

	public void Open() {
		gameObject.SetActive(true);

		image.fillAmount = 0f;

		image.DOFillAmount(1f, animSpeed).SetEase(Ease.Linear);
	}

	public void Close() {
		image.DOFillAmount(0f, animSpeed).SetEase(Ease.Linear).OnComplete(InternalClose);
	}

	private void InternalClose() {
		gameObject.SetActive(false);
	}
}
