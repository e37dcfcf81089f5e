using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State machine
/// </summary>
public class StateMachine : MonoBehaviour {
	[HideInInspector]
	public bool stateMachineIsPaused;
	[HideInInspector]
	public bool allowDuplicateStates;
	[SerializeField, Header("States"), NameOnly]
	private List<State> state = new List<State>();

	#region PROPERTIES
	public int Count {
		get {
			return state.Count;
		}
	}
	#endregion

	#region METHODS
	protected virtual void Update() {
		if (stateMachineIsPaused)
			return;

		// Count is read again each pass, so states added or removed by callbacks change this
		// frame's iteration.
		for (int i = 0; i < Count; i++) {
			state[i].Update();
			state[i].Condition();
		}
	}

	protected virtual void FixedUpdate() {
		if (stateMachineIsPaused)
			return;

		for (int i = 0; i < Count; i++) {
			state[i].FixedUpdate();
		}
	}

	protected virtual void LateUpdate() {
		if (stateMachineIsPaused)
			return;

		for (int i = 0; i < Count; i++) {
			state[i].LateUpdate();
		}
	}

	/// <summary>
	/// Adds state to the stack and it's OnEnter delegate is called.
	/// </summary>
	public bool Add(State state, bool condition, Action action) {
		if (condition) {
			Add(state, action);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Adds state and removes another one from the stack.
	/// </summary>
	public bool Add(State state, State remove, bool condition) {
		if (condition) {
			Add(state);
			Remove(remove);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Adds state and removes another one from the stack.
	/// </summary>
	public void Add(State state, State remove) {
		// The new state enters before the old one exits. Both are briefly in the list together.
		Add(state);
		Remove(remove);
	}

	/// <summary>
	/// Adds state to the stack and it's OnEnter delegate is called.
	/// </summary>
	public bool Add(State state, bool condition) {
		if (condition) {
			Add(state);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Adds state to the stack and it's OnEnter delegate is called.
	/// </summary>
	public void Add(State state, Action action) {
		Add(state);

		if (action != null)
			action();
	}

	/// <summary>
	/// Adds state to the stack and it's OnEnter delegate is called.
	/// </summary>
	public void Add(State state) {
		if (state == null)
			return;

		// Duplicates are judged by State.Equals, which compares names.
		if (!allowDuplicateStates && this.state.Contains(state))
			return;

		// Enter runs before the state joins the list, so Running(state) is false inside onEnter.
		state.Enter();

		this.state.Add(state);
	}

	/// <summary>
	/// Removes state from the stack and it's OnExit delegate is called.
	/// </summary>
	public void Remove(State state, bool condition, Action action) {
		if (condition) {
			Remove(state, action);
		}
	}

	/// <summary>
	/// Removes state from the stack and it's OnExit delegate is called.
	/// </summary>
	public void Remove(State state, bool condition) {
		if (condition) {
			Remove(state);
		}
	}

	public void Remove(State state, Action action) {
		Remove(state);

		if (action != null)
			action();
	}

	/// <summary>
	/// Removes state from the stack and it's OnExit delegate is called.
	/// </summary>
	public void Remove(State state) {
		if (state == null || !this.state.Contains(state))
			return;

		// Exit runs while the state is still in the list, so Running(state) is true inside onExit.
		state.Exit();

		this.state.Remove(state);
	}

	/// <summary>
	/// Pauses or unpauses the stack.
	/// </summary>
	public void StateMachinePause(bool value) {
		// Stops Update, FixedUpdate and LateUpdate for the whole stack, then forwards the value to
		// each state's onPause.
		stateMachineIsPaused = value;

		for (int i = 0; i < Count; i++) {
			state[i].Pause(stateMachineIsPaused);
		}
	}

	public void Clear() {
		// Empties the list directly, so no onExit callback runs, unlike Remove.
		state.Clear();
	}

	public bool Running(State state) {
		return this.state.Contains(state);
	}
	#endregion
}
