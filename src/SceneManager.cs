/*
 * Holds the game's non-level scenes and its levels in a ScriptableObject asset, reached through
 * static members once OnEnable has stored it as the instance. Lookups compare Unity scene names
 * with entry names. The indexer, Load and Add search scenes before levels, while ActiveLevel and
 * ActiveLevelIndex check the loaded scenes against levels only. Load and Add do nothing when no
 * instance exists or the name is unknown. Level progress and the infinite-mode flag are kept in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "SceneManager", menuName = "Custom/Scene Manager")]
public class SceneManager : ScriptableSingleton<SceneManager> {
	[Header("Tools")]
	[SerializeField]
	private Object destination;
	[SerializeField]
	private SceneObject[] _scene;
	[SerializeField]
	private Level[] _level;
	/// <summary>
	/// Key under which the infinite-mode flag is saved.
	/// </summary>
	public static readonly string infiniteKey = "InfiniteMode";

	#region STATIC
	#region PROPERTIES
	/// <summary>
	/// The outer loop runs over levels, so when two level scenes are loaded together the one listed
	/// first in _level wins; -1 means no loaded scene is a level.
	/// </summary>
	public static int ActiveLevelIndex {
		get {
			int count = UnityEngine.SceneManagement.SceneManager.sceneCount;

			for (int i = 0; i < level.Length; i++) {
				for (int k = 0; k < count; k++) {
					if (UnityEngine.SceneManagement.SceneManager.GetSceneAt(k).name == level[i].name) {
						return i;
					}
				}
			}

			return -1;
		}
	}

	public static string MainMenuName {
		get {
			return "Main Menu";
		}
	}

	public static string LevelSelectName {
		get {
			return "Level Select";
		}
	}

	public static string EssentialsName {
		get {
			return "Essentials";
		}
	}

	public static string ActiveSceneName {
		get {
			return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		}
	}

	public static Scene ActiveScene {
		get {
			return UnityEngine.SceneManagement.SceneManager.GetActiveScene();
		}
	}

	/// <summary>
	/// Every non-level entry is checked against all loaded scenes before any level, so with a menu
	/// scene and a level loaded additively the menu entry is returned.
	/// </summary>
	public static SceneObject Active {
		get {
			int count = UnityEngine.SceneManagement.SceneManager.sceneCount;

			for (int i = 0; i < scene.Length; i++) {
				for (int k = 0; k < count; k++) {
					if (UnityEngine.SceneManagement.SceneManager.GetSceneAt(k).name == scene[i].name) {
						return scene[i];
					}
				}
			}

			for (int i = 0; i < level.Length; i++) {
				for (int k = 0; k < count; k++) {
					if (UnityEngine.SceneManagement.SceneManager.GetSceneAt(k).name == level[i].name) {
						return level[i];
					}
				}
			}

			return null;
		}
	}

	public static Level ActiveLevel {
		get {
			int count = UnityEngine.SceneManagement.SceneManager.sceneCount;

			for (int i = 0; i < level.Length; i++) {
				for (int k = 0; k < count; k++) {
					if (UnityEngine.SceneManagement.SceneManager.GetSceneAt(k).name == level[i].name) {
						return level[i];
					}
				}
			}

			return null;
		}
	}

	/// <summary>
	/// level and scene read instance directly with no Exists check, so they depend on OnEnable
	/// having run.
	/// </summary>
	public static Level[] level {
		get {
			return instance._level;
		}
	}

	public static SceneObject[] scene {
		get {
			return instance._scene;
		}
	}
	#endregion

	#region ACCESSOR
	/// <summary>
	/// Matches by name in _scene first, then in _level, and returns null when neither has it.
	/// </summary>
	public SceneObject this[string name] {
		get {
			for (int i = 0; i < _scene.Length; i++) {
				if (name == _scene[i].name) {
					return _scene[i];
				}
			}

			for (int i = 0; i < _level.Length; i++) {
				if (name == _level[i].name) {
					return _level[i];
				}
			}

			return null;
		}
	}

	/// <summary>
	/// Null until the asset has been enabled; EndUI calls LoadScene on the result.
	/// </summary>
	public static SceneObject MainMenu {
		get {
			return Exists ? instance[MainMenuName] : null;
		}
	}

	public static SceneObject LevelSelect {
		get {
			return Exists ? instance[LevelSelectName] : null;
		}
	}
	#endregion

	#region Methods / Public
	/// <summary>
	/// Makes this asset the static instance whenever Unity enables it, which every static member
	/// depends on.
	/// </summary>
	public void OnEnable() {
		SetInstance();
	}

	public static void Load(string name, bool async = false) {
		if (!Exists) {
			return;
		}

		SceneObject scene = instance[name];

		if (scene == null) {
			return;
		}

		scene.LoadScene(async);
	}

	public static void Add(string name, bool async = false) {
		if (!Exists) {
			return;
		}

		SceneObject scene = instance[name];

		if (scene == null) {
			return;
		}

		scene.AddScene(async);
	}

	/// <summary>
	/// Matches by name only and does not check whether the level is loaded.
	/// </summary>
	public static bool IsLevel(string levelName) {
		for (int i = 0; i < level.Length; i++) {
			if (levelName == level[i].name) {
				return true;
			}
		}

		return false;
	}

	public static int LevelIndex(string levelName) {
		for (int i = 0; i < level.Length; i++) {
			if (levelName == level[i].name) {
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns the last level unlocked
	/// </summary>
	public static int LastLevelUnlocked() {
		// PlayerPrefs.GetInt returns 0 for a key never saved, so before any unlock this reports 0.
		return PlayerPrefs.GetInt("lastLevelUnlocked");
	}

	/// <summary>
	/// Set the last level unlocked
	/// </summary>
	public static void LastLevelUnlocked(int i) {
		PlayerPrefs.SetInt("lastLevelUnlocked", i);
	}

	/// <summary>
	/// Searches only the non-level scenes, so a level name returns null here, unlike with the
	/// indexer.
	/// </summary>
	public static SceneObject Get(string sceneName) {
		for (int i = 0; i < scene.Length; i++) {
			if (sceneName == scene[i].name) {
				return scene[i];
			}
		}

		return null;
	}

	public static void SetInfiniteMode(bool value) {
		PlayerPrefsX.SetBool(infiniteKey, value);
	}

	public static bool GetInfiniteMode() {
		return PlayerPrefsX.GetBool(infiniteKey);
	}
	#endregion
	#endregion
}
