/*
 * Level browser. On first run it writes initial save data for every level; on each enable it loads
 * saved data, opens the last unlocked level and lets the arrow buttons step through levels.
 * SetLevel refreshes the title, image, stars, best score and lock, and rewires which buttons start
 * the level in normal or endless mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs flag that marks the one-time level save as done; while it is set, Initialize
    /// returns at once.
    /// </summary>
    string levelsInitKey { get { return "levelsInitializedKey"; } }
    Level[] level { get { return SceneManager.level; } }

    int levelIndex;

    [SerializeField]
    ButtonUI buttonLeft = null, buttonRight = null, buttonLevel = null, infiniteModeButton = null, normalModeButton = null, mainMenuButton = null;
    [SerializeField]
    Text title = null, score = null;
    [SerializeField]
    Image image = null;

    [Header("Stars")]
    [SerializeField]
    Sprite starIcon = null;
    [SerializeField]
    Sprite starOutlineIcon = null;
    [SerializeField]
    Image[] stars = null;

    [Header("Lock Level Fields")]
    [SerializeField]
    GameObject lockpad = null;


    void Awake()
    {
        Initialize();
    }

    void OnEnable()
    {
        buttonLeft.up += ScrollLeft;
        buttonRight.up += ScrollRight;
        mainMenuButton.up += MainMenu;

        LoadLevelData();
    }

    void OnDisable()
    {
        buttonLeft.up -= ScrollLeft;
        buttonRight.up -= ScrollRight;
        mainMenuButton.up -= MainMenu;
    }

    void Initialize()
    {
        if (PlayerPrefsX.GetBool(levelsInitKey)) return;

        // Initialize levels
        Debug.LogFormat("<b>Level Manager Initializing Levels</b>");
        // Only the first level is saved with Save(true); every other level uses the parameterless
        // call.
        level[0].Save(true);
        for (int i = 1; i < level.Length; i++) level[i].Save();
        PlayerPrefsX.SetBool(levelsInitKey, true);
    }

    void LoadLevelData()
    {
        Debug.LogFormat("<b>Level Manager Loading Levels</b>");
        for (int i = 0; i < level.Length; i++) level[i].LoadData();

        // LoadData runs for all levels before this call, so LastLevelUnlocked sees the loaded
        // state.
        levelIndex = SceneManager.LastLevelUnlocked();
        SetLevel(levelIndex);
    }

    void SetLevel(int index)
    {
        // index must be a valid level index; the scroll methods clamp it to 0..level.Length-1.
        Level lvl = level[index];

        // Endless Mode when victory first level
        if (lvl.unlocked && lvl.infinite)
        {
            // Each handler is removed before it is added, so browsing back never stacks a second copy.
            infiniteModeButton.up -= LoadEndlessMode;
            normalModeButton.up -= LoadLevel;
            infiniteModeButton.up += LoadEndlessMode;
            normalModeButton.up += LoadLevel;

            infiniteModeButton.gameObject.SetActive(true);
            normalModeButton.gameObject.SetActive(true);
        }
        else
        {
            infiniteModeButton.up -= LoadEndlessMode;
            normalModeButton.up -= LoadLevel;

            infiniteModeButton.gameObject.SetActive(false);
            normalModeButton.gameObject.SetActive(false);

            // LoadLevel is removed first and added back only on an unlocked level, so the
            // lockpad-covered button never starts a level and one tap loads it once.
            buttonLevel.up -= LoadLevel;
            if (lvl.unlocked) 
                buttonLevel.up += LoadLevel;
        }

        //Lock level button
        lockpad.SetActive(!lvl.unlocked);

        title.text = lvl.title;
        // Unity's overloaded bool check turns a missing or destroyed sprite into a plain null.
        image.sprite = lvl.sprite ? lvl.sprite : null;

        for (int i = 0; i < stars.Length; i++)
        {
            // A level with stars = 2 and three star images shows two filled stars and one outline.
            stars[i].sprite = lvl.stars > i ? starIcon : starOutlineIcon;
        }

        score.text = string.Format("Best Score: {0}", lvl.score);
    }

    void ScrollLeft()
    {
        //firstLevel is = 0
        levelIndex = Mathf.Max(0, levelIndex - 1);
        SetLevel(levelIndex);
    }

    void ScrollRight()
    {
        //lastLevel is level.Length - 1
        levelIndex = Mathf.Min(level.Length - 1, levelIndex + 1);
        SetLevel(levelIndex);
    }

    void LoadLevel()
    {
        // While Game.tutorial is false, the play button opens the Tutorial scene instead of the
        // chosen level.
        if (!Game.tutorial) 
        {
            SceneManager.Load("Tutorial", true);
            return;
        }

        SceneManager.SetInfiniteMode(false);
        level[levelIndex].LoadLevel();
    }

    void LoadEndlessMode() 
    {
        // Both play paths load the same level object; only the infinite-mode flag set before the
        // load differs.
        SceneManager.SetInfiniteMode(true);
        level[levelIndex].LoadLevel();
    }

    void MainMenu() 
    {
        SceneManager.Load(SceneManager.MainMenuName, true);
    }
}
