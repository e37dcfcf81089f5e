using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class SceneObject {
	[SerializeField, ReadOnly]
	protected string _name;
	[SerializeField, ReadOnly]
	protected UnityEngine.Object _scene;
	[SerializeField]
	protected bool _playOnLoad;
	[SerializeField]
	protected AudioClip _music;

	public bool foldout;

	#region PROPERTIES
	public string name {
		get {
			return _name;
		}
	}

	public UnityEngine.Object scene {
		get {
			return _scene;
		}
	}

	public bool playOnLoad {
		get {
			return _playOnLoad;
		}
	}

	public AudioClip music {
		get {
			return _music;
		}
	}
    #endregion

    #region METHODS
    /// <summary>
    /// Callback from Unity Editor
    /// </summary>
    public void OnValidate() {
    }

	/// <summary>
	/// Load this scene
	/// </summary>
	/// <param name="async">Sets if the loading should be asynchronous or not.</param>
	public virtual void LoadScene(bool async = false) {
		if (async) {
			// Loading is by name, so the scene must be in the build settings. LoadingUI receives
			// the operation to show its progress.
			AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_name);
			LoadingUI.LoadScene(operation);
		}
		else {
			UnityEngine.SceneManagement.SceneManager.LoadScene(_name);
		}
	}

	/// <summary>
	/// Add this scene
	/// </summary>
	/// <param name="async">Sets if the adding should be asynchronous or not.</param>
	public void AddScene(bool async = false) {
		if (async) {
			// Additive mode keeps the scenes already loaded and adds this one beside them.
			AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_name, LoadSceneMode.Additive);
			LoadingUI.LoadScene(operation);
		}
		else {
			UnityEngine.SceneManagement.SceneManager.LoadScene(_name, LoadSceneMode.Additive);
        }
	}

	/// <summary>
	/// Equality compares the referenced scene asset, not the name.
	/// </summary>
	public override bool Equals(object obj) {
		SceneObject sceneObj = obj as SceneObject;
		return sceneObj != null && _scene == sceneObj.scene;
	}

	public override int GetHashCode() {
		return base.GetHashCode();
	}
	#endregion
}
