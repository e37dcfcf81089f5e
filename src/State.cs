/*
 * A named, serializable state whose lifecycle hooks are optional delegates, run by the state
 * machines; each method returns quietly when its delegate is null. pause blocks only the three
 * update hooks, so Condition keeps running. Equality is by name, so separate objects with the same
 * name count as one state in list lookups.
 */
using System;
using UnityEngine;

[Serializable]
public class State {
	public string name;
	[HideInInspector]
	public bool pause;

	public OnPause onPause;
	public OnEnter onEnter;
	public OnUpdate onUpdate;
	public OnFixedUpdate onFixedUpdate;
	public OnLateUpdate onLateUpdate;
	public OnCondition onCondition;
	public OnExit onExit;

	#region Delegates
	public delegate void OnPause(bool value);
	public delegate void OnEnter();
	public delegate void OnUpdate();
	public delegate void OnFixedUpdate();
	public delegate void OnLateUpdate();
	public delegate void OnCondition();
	public delegate void OnExit();
	#endregion

	#region CONSTRUCTORS
	public State(string name) {
		this.name = name;
	}
	#endregion

	#region METHODS / Public
	public void Enter() {
		if (onEnter == null)
			return;

		// pause is cleared only when onEnter is set, so a paused state with no enter hook stays
		// paused after it is added again.
		pause = false;

		onEnter();
	}

	/// <summary>
	/// Pauses or unpauses the state.
	/// </summary>
	public void Pause(bool value) {
		pause = value;

		if (onPause == null)
			return;

		onPause(value);
	}

	public void Update() {
		if (onUpdate == null || pause)
			return;

		onUpdate();
	}

	public void FixedUpdate() {
		if (onFixedUpdate == null || pause)
			return;

		onFixedUpdate();
	}

	public void LateUpdate() {
		if (onLateUpdate == null || pause)
			return;

		onLateUpdate();
	}

	public void Condition() {
		if (onCondition == null)
			return;

		onCondition();
	}

	public void Exit() {
		if (onExit == null)
			return;

		onExit();
	}

	public override bool Equals(object obj) {
		State state = obj as State;

		if (state == null)
			return false;

		return state.name == name;
	}

	public override int GetHashCode() {
		return base.GetHashCode();
	}
	#endregion
}
