using UnityEngine;

public class ScriptableSingleton<T> : ScriptableObject where T : Object {
	protected static T instance;

	#region METHODS / Public
	public static bool Exists {
		get {
			return null != instance;
		}
	}

	public static T I {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Sets an automatic instance.
	/// </summary>
	public virtual void SetInstance() {
		// If this is not a T, the cast gives null and Exists stays false.
		instance = this as T;
	}
	#endregion
}
