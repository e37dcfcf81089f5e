/*
 * Per-level controller registered as Finder<LevelManager>. Awake registers it, spawns the gameplay
 * object and the essentials, and sizes the kill counters. Start links to the Wave singleton and
 * gameplay UI, reads the enemy count and saved best score, and works out the next level. When the
 * wave completes, the score becomes stars, improvements are saved, the next level is unlocked and
 * the result is shown.
 */
using UnityEngine;

public class LevelManager : Finder<LevelManager>
{
    public int score { get; protected set; }
    public int bestScore { get; protected set; }
    public int stars { get; protected set; }
    public int enemies { get; protected set; }
    public int kills { get; protected set; }
    /// <summary>
    /// One counter per AIType value plus one extra slot, indexed by the enum's integer value.
    /// </summary>
    public int[] killType { get; protected set; }
    public int next { get; protected set; }
    public SceneObject end { get; protected set; }
    [SerializeField]
    private GameObject gamePlayObject = null;
    [SerializeField]
    private LevelEssentials essentials = null;
    private Wave wave = null;
    private GameplayUI gameplayUI = null;
    public int itemDropInterval = 120;
    /// <summary>
    /// Ticked every frame in Update and restarted by ItemDropped.
    /// </summary>
    public Timer itemDropTimer = new Timer ();

    protected override void Awake()
    {
        // Must run before essentials.Spawn, because spawning adds components to this finder's
        // list.
        base.Awake();
        Instantiate(gamePlayObject);
        essentials.Spawn();
        InitializeKills();
    }
    private void OnDestroy()
    {
        wave.onComplete -= LevelComplete;
    }
    private void Start()
    {
        wave = Singleton<WaveProperties>.I as Wave;
        gameplayUI = FinderUI.instance as GameplayUI;
        wave.onComplete += LevelComplete;
        wave.onWaveStarted += delegate()
        {
            gameplayUI.ShowMessage("Wave incoming!");
        };
        enemies = wave.MaxEnemies();
        SceneManager.ActiveLevel.LoadData();
        bestScore = SceneManager.ActiveLevel.score;
        SetNextLevel();
        gameplayUI.ShowMonsterCounter(!wave.Endless);
        gameplayUI.ShowScoreCounter(wave.Endless);
        gameplayUI.Monsters = enemies;

        gameplayUI.Score = score;
    }
    private void Update()
    {
        itemDropTimer.Update();
    }
    private void InitializeKills()
    {
        System.Array values = System.Enum.GetValues(typeof(AIType));
        // For example, three AIType values give an array of four counters.
        killType = new int[values.Length + 1];
    }
    private void LevelComplete()
    {
        SetStars();
        if(stars > SceneManager.ActiveLevel.stars )
        {
            SceneManager.ActiveLevel.SetStars(stars);
        }
        if(score > SceneManager.ActiveLevel.score)
        {
            SceneManager.ActiveLevel.SetScore(score);
        }
        SceneManager.ActiveLevel.SetInfinite(true);
        // Unlocks the next level; after the last level, end is set and there is no next to unlock.
        if (end == null)
            SceneManager.level[next].SetUnlocked(true);
        gameplayUI.Result(true);
    }
    public void SetStars()
    {
        float maxScore = 0;
        // The maximum assumes every enemy is worth Points.Get(2); with 10 enemies at 50 points the
        // maximum is 500, so a score of 400 gives a ratio of 0.8 and (int)2.4 = 2 stars. Three
        // stars need the full maximum.
        for(int i = 0; i < enemies; i++)
        {
            maxScore += Points.Get(2);
        }
        float ratio = score / maxScore;
        stars = (int)(3.0f * ratio);
        Debug.LogFormat("<b>Stars: {0}</b>", stars);
    }
    public bool NewBest()
    {
        return score > bestScore;
    }
    public void AddKill(AIType type)
    {
        killType[(int)type]++;
        kills++;
        // The counter shows the enemies that remain.
        gameplayUI.Monsters = enemies - kills;
    }
    public void AddPoints(int points)
    {
        score += points;
        gameplayUI.Score = score;
    }
    public void SetNextLevel()
    {
        int i = SceneManager.ActiveLevelIndex;
        i++;
        // Clamped to Length, not Length-1, so finishing the last level yields Length and selects
        // the End scene; for example, with 5 levels and active index 4, i becomes 5.
        i = Mathf.Clamp(i, 0, SceneManager.level.Length);
        if (i == SceneManager.level.Length)
        {
            end = SceneManager.Get("End");
            return;
        }
        next = i;
    }
    public void ItemDropped()
    {
        // Restarts the drop timer with itemDropInterval, which is 120 by default.
        itemDropTimer.Set(itemDropInterval);
    }
}
