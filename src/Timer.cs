using System;
using UnityEngine;

[Serializable]
/// <summary>
/// Time in seconds
/// </summary>
public struct Timer {
	public bool unscaleTime;
	public float time;
	/// <summary>
	/// Time in seconds
	/// </summary>
	public float seconds;

	/// <summary>
	/// Sets the Timer's seconds and resets the time
	/// </summary>
	/// <param name="seconds">Time in seconds.</param>
	public void Set(float seconds) {
		this.seconds = seconds;
		time = seconds;
	}

	/// <summary>
	/// Returns true when the timer is over.
	/// </summary>
	public bool Over(bool reset = false) {
		UpdateTime();

		if (!reset)
			return time == 0;

		if (time == 0f) {
			Set(seconds);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Updates the timer.
	/// </summary>
	public void Update() {
		UpdateTime();
	}

	private void UpdateTime() {
		// Unscaled time keeps counting while Time.timeScale is 0. The clamp at 0 is what makes the
		// exact == 0 checks hold.
		if (unscaleTime)
			time = Mathf.Max(0f, time - Time.unscaledDeltaTime);
		else
			time = Mathf.Max(0f, time - Time.deltaTime);
	}
}
