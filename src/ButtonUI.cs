/*
 * Passes pointer press and release to the down and up delegates, then plays an optional clip for
 * each through Audio.PlayOneShot at the world origin.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public Down down;
	public Up up;
	[SerializeField]
	private AudioClip audioOnDown;
	[SerializeField]
	private AudioClip audioOnUp;

	#region Delegates
	public delegate void Down();

	public delegate void Up();
	#endregion

	#region Event Handlers
	public void OnPointerDown(PointerEventData data) {
		if (down != null)
			down();

		// The delegate has already run at this point, so a missing clip skips only the sound.
		if (null == audioOnDown)
			return;

		Audio.PlayOneShot(Vector3.zero, audioOnDown);
	}

	public void OnPointerUp(PointerEventData data) {
		if (up != null)
			up();

		if (null == audioOnUp)
			return;

		Audio.PlayOneShot(Vector3.zero, audioOnUp);
	}
	#endregion
}
