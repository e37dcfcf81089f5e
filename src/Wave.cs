/*
 * Drives enemy waves as a set of states built once in Awake and started by adding init. Init reads
 * the scene's endless setting and branches. Normal play walks the configured waves in order,
 * moving on once a wave has nothing left to spawn and no spawned AI is still active, then fires
 * onComplete. Endless play repeats one wave setup, raising its cap after each wave and unlocking
 * more enemy types as the wave number grows. Each state's onCondition picks the next state, and
 * wave starts raise onWaveStarted and update the wave counter in the gameplay UI.
 */
using UnityEngine;

public class Wave : WaveMethods {

	#region Properties

    public State init { get; protected set; }
    public State activeNormal { get; protected set; }
    public State spawnNormal { get; protected set; }
    public State incrementActiveEnemies { get; protected set; }
    public State incrementActiveWave { get; protected set; }
    public State complete { get; protected set; }

    public State activeEndless { get; protected set; }
    public State spawnEndless { get; protected set; }
    public State incrementEndless { get; protected set; }

    #endregion

    #region Unity

    private void Awake() {
        SetInstance();

        Awake_Init();
        Awake_ActiveNormal();
        Awake_SpawnNormal();
        Awake_IncrementActiveEnemies();
        Awake_IncrementActiveWave();
        Awake_Complete();

        Awake_ActiveEndless();
        Awake_SpawnEndless();
        Awake_IncrementEndless();

        Add(init);
    }

    private void OnEnable() {
        waveIndex = 0;
    }

    #endregion

    #region Configurations

    #region Init

    private void Awake_Init() {
        init = new State("Init");

        init.onEnter = () => {
            waveIndex = 0;
            enemiesIndex = 0;
            // Overwrites the serialized endless flag with the scene's setting, so the inspector
            // value is replaced each time the machine starts.
            endless = SceneManager.GetInfiniteMode();
        };
        init.onCondition = () => {
            if (endless) {
                Add(activeEndless, init);
            } else {
                Add(activeNormal, init);
            }
        };
    }

    #endregion

    #endregion

    #region Normal

    #region Normal waves

    #region Active

    private void Awake_ActiveNormal() {
        activeNormal = new State("ActiveNormal");
        activeNormal.onEnter = () => {
            if (onWaveStarted != null)
                onWaveStarted();

            if (audioWaveIncoming) {
                Audio.PlayOneShot(Vector3.zero, audioWaveIncoming, 1.0f );
            }

            // waveIndex is 0 after Init, so the first configured wave is used, and the UI shows 1
            // of the total, for example 1 of 3.
            activeWave = waveValue[waveIndex];
            activeEnemies = activeWave.enemies[enemiesIndex];

            // The UI reference is fetched here and reused by the later normal states, so they
            // depend on this entry having run.
            gameplayUI = Finder<FinderUI>.instance as GameplayUI;
            gameplayUI.SetWave(waveIndex + 1, waveValue.Length);
        };
        activeNormal.onCondition = () => { Add(spawnNormal, activeNormal); };
    }

    #endregion

    #region Spawn

    private void Awake_SpawnNormal() {
        spawnNormal = new State("SpawnNormal");
        spawnNormal.onEnter = () => {
            // Restarts at the first enemy entry for every wave entered, including each one reached
            // through incrementActiveWave.
            enemiesIndex = 0;
        };
        spawnNormal.onUpdate = () => {
            SpawnNormal();
            RemoveInactive();
        };
        spawnNormal.onCondition = () => {
            // A wave counts as done only when nothing is left to spawn and every AI it placed has
            // been deactivated and pruned by RemoveInactive.
            bool emptyWave = activeWave.Empty && 0 == activeAIs.Count;
            Add(incrementActiveWave, spawnNormal, emptyWave);
            bool complete = activeWave == null && 0 == activeAIs.Count;
            Add(this.complete, complete);
        };
        spawnNormal.onExit = () => { spawned = 0; };
    }

    #endregion

    #region IncrementActiveEnemies

    private void Awake_IncrementActiveEnemies() {
        incrementActiveEnemies = new State("incrementActiveEnemies");
        incrementActiveEnemies.onEnter = () => {
            // Past the last entry activeEnemies becomes null: with 2 entries, index 1 moves to 2
            // and gives null.
            enemiesIndex++;
            bool noMoreEnemies = enemiesIndex >= activeWave.enemies.Length;
            activeEnemies = noMoreEnemies ? null : activeWave.enemies[enemiesIndex];
        };
        incrementActiveEnemies.onCondition = () => { Remove(incrementActiveEnemies); };
    }

    #endregion

    #region IncrementActiveWave

    private void Awake_IncrementActiveWave() {
        incrementActiveWave = new State("incrementActiveWave");
        incrementActiveWave.onEnter = () => {
            waveIndex++;
            // With three waves, indexes 0 to 2 are valid; moving to 3 sets activeWave to null,
            // which is what the complete check in spawnNormal looks for.
            bool noMoreWaves = waveIndex >= waveValue.Length;
            activeWave = noMoreWaves ? null : waveValue[waveIndex];

            gameplayUI.SetWave(waveIndex + 1, waveValue.Length);

            if (!noMoreWaves && onWaveStarted != null) {
                onWaveStarted();

                if (audioWaveIncoming) {
                    Audio.PlayOneShot( Vector3.zero, audioWaveIncoming, 1.0f );
                }
            }
        };
        incrementActiveWave.onCondition = () => { Add(spawnNormal, incrementActiveWave); };
    }

    #endregion

    #region Complete

    private void Awake_Complete() {
        complete = new State("Complete");
        complete.onEnter = () => {
            if (onComplete != null)
                onComplete();

            Clear();
        };
    }

    #endregion

    #endregion

    #endregion

    #region Endless

    #region Endless waves

    #region Active

    private void Awake_ActiveEndless() {
        activeEndless = new State("ActiveInfinite");

        activeEndless.onEnter = () => {
            if (onWaveStarted != null)
                onWaveStarted();

            if (audioWaveIncoming) {
                Audio.PlayOneShot(Vector3.zero, audioWaveIncoming, 1.0f);
            }

            levelManager = Finder<LevelManager>.instance as LevelManager;

            // Counters are reset here as well as in Init, so the endless branch starts at wave 1
            // with only the first enemy type.
            waveIndex = 0;
            enemiesIndex = 0;
            spawned = 0;

            gameplayUI = Finder<FinderUI>.instance as GameplayUI;
            gameplayUI.SetWave(waveIndex + 1);
        };
        activeEndless.onCondition = () => { Add(spawnEndless, activeEndless); };
    }

    #endregion

    #region Spawn
    private void Awake_SpawnEndless() {
        spawnEndless = new State("SpawnInfinite");
        spawnEndless.onUpdate = () => {
            SpawnEndless();
            RemoveInactive();

            gameplayUI.Monsters = Count;
        };
        spawnEndless.onCondition = () => {
            // kills must equal max exactly: with max 10, the wave ends once 10 kills are counted
            // and no spawned AI is still active.
            bool over   = activeAIs.Count == 0 && kills == waveEndlessValue.max;
            Debug.LogFormat("Active: {0}, Kills, {1}, Max: {2}, Spawned: {4}, Over: {3}\n", activeAIs.Count, kills, waveEndlessValue.max, over, spawned);
            Add(incrementEndless, spawnEndless, over );
        };
    }
    #endregion

    #region IncrementEndless

    private void Awake_IncrementEndless() {
        incrementEndless = new State("IncrementInfinite");
        incrementEndless.onEnter = () => {
            if (onWaveStarted != null)
                onWaveStarted();

            // spawned and kills restart each wave, since the spawn cap and the end check both
            // compare them with max.
            spawned = 0;
            kills = 0;
            waveIndex++;

            gameplayUI.SetWave(waveIndex + 1);

            if (audioWaveIncoming) {
                Audio.PlayOneShot(Vector3.zero, audioWaveIncoming, 1.0f);
            }

            // Raises the cap before the next wave: a max of 10 with an increment of 2 gives 12.
            waveEndlessValue.IncrementMax();
            if (enemiesIndex + 1 >= waveEndlessValue.enemies.Length) return;
            // In endless mode an entry's amount is the wave index that unlocks it: if entry 1 has
            // amount 3, enemiesIndex moves from 0 to 1 once waveIndex reaches 3, and at most one
            // type unlocks per wave.
            if (waveIndex < waveEndlessValue.enemies[enemiesIndex + 1].amount ) return;

            enemiesIndex = Mathf.Min(enemiesIndex + 1, waveEndlessValue.enemies.Length - 1);
        };
        incrementEndless.onCondition = () => { Add(spawnEndless, incrementEndless); };
    }

    #endregion

    #endregion

    #endregion
}
