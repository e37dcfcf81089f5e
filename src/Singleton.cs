using UnityEngine;

// This class was made so that it wouldn't be necessary to access via static heritage (TheClassName.Instance) the derived classes methods or attributes.
// But since it's generic and exists an inspector to the object, it's necessary to force a method (SetInstance) to be called on those derived classes to set the instance.
// Alternatively, the sharing between the derived classes can be done using instance.
public class Singleton<T> : MonoBehaviour where T : Component {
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
		// Each call overwrites the shared instance, so the last component to call wins. If this is
		// not a T, the instance becomes null.
		instance = this as T;
	}
	#endregion
}
