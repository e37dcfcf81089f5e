/*
 * Wires the end screen's skip button to fire the animator's Skip trigger and hide itself, and its
 * home button to load the main menu asynchronously.
 */
using UnityEngine;

public class EndUI : MonoBehaviour {
	private Animator _animator;

	[SerializeField]
	private float time;
	[SerializeField]
	private ButtonUI skipButton;
	[SerializeField]
	private ButtonUI homeButton;

	void Awake() {
		_animator = GetComponent<Animator>();
	}

	void OnEnable() {
		skipButton.up += Skip;
		homeButton.up += Home;
	}

	void OnDisable() {
		skipButton.up -= Skip;
		homeButton.up -= Home;
	}

	private void Skip() {
		_animator.SetTrigger("Skip");
		skipButton.gameObject.SetActive(false);
	}

	private void Home() {
		SceneManager.MainMenu.LoadScene(true);
	}
}
