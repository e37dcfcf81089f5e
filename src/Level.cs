/*
 * Holds one level's editor-set data (title, sprite) and its saved progress (unlocked, infinite,
 * stars, score), kept in PlayerPrefs under keys built from _name. LoadData reads all four saved
 * values into memory, and each Set method updates its value and writes it at once. Save writes all
 * four in one call. SetAsActiveScene is shaped as a LoadingUI.onSceneLoaded handler that removes
 * itself after running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Level : SceneObject
{
    [SerializeField] private string _title;
    [SerializeField] private Sprite _sprite;
    [SerializeField] private bool _unlocked = false;
    [SerializeField] private bool _infinite = false;

    public int stars { get; protected set; }
    public int score { get; protected set; }

    // Data
    public string title { get { return _title; } }
    public Sprite sprite { get { return _sprite; } }
    public bool unlocked { get { return _unlocked; } }
    public bool infinite { get { return _infinite; } }

    /// <summary>
    /// Each key is _name plus a fixed suffix, so "Forest" gives "Forestunlocked". The infinite
    /// suffix is capitalized, unlike the others, and renaming any suffix or the scene stops old
    /// saved values from being read.
    /// </summary>
    public string unlockedKey { get { return string.Format("{0}unlocked", _name); } }
    public string starsKey { get { return string.Format("{0}stars", _name); } }
    public string scoreKey { get { return string.Format("{0}score", _name); } }
    public string infiniteKey { get { return string.Format("{0}Infinite", _name); } }

    public void LoadLevel() { LoadScene(true); }

    public void SetAsActiveScene()
    {
        // The full namespace is needed here because the bare name SceneManager refers to a
        // different class, the one used in SetUnlocked.
        Scene scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(_name);
        UnityEngine.SceneManagement.SceneManager.SetActiveScene(scene);
        // Unsubscribing here means the handler runs once for each time it was added.
        LoadingUI.onSceneLoaded -= SetAsActiveScene;
    }

    /// <summary>
    /// Missing keys load as the PlayerPrefs defaults.
    /// </summary>
    public void LoadData()
    {
        _unlocked = PlayerPrefsX.GetBool(unlockedKey);
        _infinite = PlayerPrefsX.GetBool(infiniteKey);
        stars = PlayerPrefs.GetInt(starsKey);
        score = PlayerPrefs.GetInt(scoreKey);
    }
    public void SetUnlocked(bool value) 
    {
        _unlocked = value;
        PlayerPrefsX.SetBool(unlockedKey, _unlocked);
        // Only unlocking reports this level's index to SceneManager.LastLevelUnlocked; locking
        // writes the pref but reports nothing.
        if (_unlocked)
            SceneManager.LastLevelUnlocked(SceneManager.LevelIndex(_name));
    }
    public void SetScore(int value) 
    {
        score = value;
        PlayerPrefs.SetInt(scoreKey, score);
    }
    public void SetStars(int value) 
    {
        stars = value;
        PlayerPrefs.SetInt(starsKey, stars);
    }
    public void SetInfinite(bool value) 
    {
        _infinite = value;
        PlayerPrefsX.SetBool(infiniteKey, _infinite);
    }

    /// <summary>
    /// With no arguments this resets the level to locked, non-infinite, 0 stars and 0 score.
    /// Unlocked is written first, so LastLevelUnlocked fires before the other values change.
    /// </summary>
    public void Save(bool unlocked = false, bool infinite = false, int stars = 0, int score = 0)
    {
        SetUnlocked(unlocked);
        SetStars(stars);
        SetScore(score);
        SetInfinite(infinite);
    }
}
