using System;
using System.Collections.Generic;
using UnityEngine;

// If put both StateMachine and Singleton as the class heritages (MonoBehaviour is also required for the singleton part), Unity would confuse them, so we use the singleton along with a state machine.
public class SingletonStateMachine<T> : Singleton<T> where T : Component {
	[HideInInspector]
	public bool pause;
	[HideInInspector]
	public bool allowDuplicateStates;
	[Header("States")]
	[NameOnly, SerializeField]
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
		if (pause)
			return;

		// Count is read again on each pass. A state added by a callback runs this same frame. A
		// removed one shifts the list, so the state after it is not visited this frame.
		for (int i = 0; i < Count; i++) {
			state[i].Update();
			// Condition runs right after that state's Update, and it still runs when the state is
			// paused.
			state[i].Condition();
		}
	}

	protected virtual void FixedUpdate() {
		if (pause)
			return;

		for (int i = 0; i < Count; i++) {
			state[i].FixedUpdate();
		}
	}

	protected virtual void LateUpdate() {
		if (pause)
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

	public void Clear() {
		// Walks backwards because Remove shrinks the list while it runs.
		for (int i = Count - 1; i >= 0; i--) {
			Remove(state[i]);
		}
	}

	public bool Running(State state) {
		return this.state.Contains(state);
	}
	#endregion
}
