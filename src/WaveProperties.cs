/*
 * Declares the state shared by the wave machine and the serializable data that configures it. The
 * base class holds counters, the spawn timer, the current wave and the list of live AIs, which the
 * spawning and state code read and update, along with the onWaveStarted and onComplete events.
 * WaveValue describes one wave as enemy entries, a cap and a spawn delay. WaveEndlessValue adds a
 * step that raises the cap after each endless wave.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Serialization;

public class WaveProperties : SingletonStateMachine<WaveProperties> {

    #region Delegates

    public delegate void OnWaveStarted();
    public OnWaveStarted onWaveStarted;

    public delegate void OnComplete();
    public OnComplete onComplete;

	#endregion

    #region Variables

    #region Protected

    /// <summary>
    /// spawned counts AIs placed in the current wave; kills counts AddKill calls and is reset only
    /// when an endless wave advances.
    /// </summary>
    protected int               spawned;
    protected int               kills;
    protected Timer             timer;
    protected WaveValue         activeWave;
    protected WaveEnemies       activeEnemies;
    protected LevelManager      levelManager;
    protected GameplayUI        gameplayUI;

    #endregion

    #region Serialized

    [SerializeField]
    protected bool              endless;

    [SerializeField]
    protected AudioClip         audioWaveIncoming;

    [SerializeField]
    protected Transform[]       spawners;

    [SerializeField]
    protected WaveValue[]       waveValue;

    /// <summary>
    /// Keeps values saved under the old field name when the data is loaded.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("waveInfiniteValue")]
    protected WaveEndlessValue  waveEndlessValue = new WaveEndlessValue();

    #endregion

    #region Private

    protected float             minDistanceToSpawner = 5.0f;

    /// <summary>
    /// AIs placed by Spawn and not yet pruned after deactivation; wave-end checks need it to be
    /// empty.
    /// </summary>
    protected List<AI>          activeAIs = new List<AI>();

    #endregion

    #endregion

    #region Properties

    public int                      waveIndex { get; protected set; }
    public int                      enemiesIndex { get; protected set; }
    public bool                     Endless { get { return endless; } }

    #endregion
}

#region Serializable

#region WaveEnemies

[Serializable]
public class WaveEnemies {

    #region Variables

    #region Serialized

    [SerializeField]
    private AIType  _type;
    [SerializeField]
    private int     _amount;

    #endregion

    #endregion

    #region Properties

    public AIType type { get { return _type; } }

    /// <summary>
    /// Writable because normal waves count it down as enemies spawn; endless waves read it instead
    /// as the wave index that unlocks the type.
    /// </summary>
    public int amount { get { return _amount; } set { _amount = value; } }

    #endregion
}

#endregion

#region WaveValue

[Serializable]
public class WaveValue {

    #region Variables

    #region Serialized

    /// <summary>
    /// In normal play, the cap on AIs active at once; in endless play, the number spawned, and
    /// killed, per wave.
    /// </summary>
    [SerializeField]
    protected int           _max;

    /// <summary>
    /// Delay handed to timer.Set after each spawn.
    /// </summary>
    [SerializeField]
    protected float         _time;

    [SerializeField]
    protected WaveEnemies[] _enemies;

    #endregion

    #endregion

    #region Operator

    public WaveEnemies this[int i] {
        get { return _enemies[i]; }
    }

    #endregion

    #region Properties

    public int max {
        get { return _max; }
    }

    public int Count {
        get { return _enemies.Length; }
    }

    public int Remaining {
        // Sums the entries left: amounts 3, 0 and 2 give 5, and Empty is true only at 0.
        get {
            int value = 0;
            for (int i = 0; i < enemies.Length; ++i) {
                value += enemies[i].amount;
            }
            return value;
        }
    }

    public bool Empty { get { return 0 == Remaining; } }

    public float time {
        get { return _time; }
    }

    public WaveEnemies[] enemies {
        get { return _enemies; }
    }

    #endregion

    #region General Methods

    public void RemoveAmount(int i, int value) {
        // Floors at zero: an amount of 1 minus 3 leaves 0.
        _enemies[ i ].amount = Mathf.Max( _enemies[ i ].amount - value, 0 );
    }

    #endregion
}

#endregion

#region WaveEndlessValue

[Serializable]
public class WaveEndlessValue : WaveValue {

    #region Variables

    #region Serialized

    [SerializeField]
    private int _increment;

    #endregion

    #endregion

    #region Properties

    public int increment {
        get { return _increment; }
    }

    #endregion

    #region General Methods

    public void IncrementMax() {
        _max += _increment;
    }

    #endregion
}

#endregion

#endregion
