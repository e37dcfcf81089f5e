/*
 * Holds the spawning logic the wave states call on each update. SpawnNormal and SpawnEndless each
 * try to place at most one pooled AI per call, gated by the shared timer and a cap. Both go
 * through Spawn, which rejects a spawner with an active AI nearby. RemoveInactive prunes
 * deactivated AIs so counts and wave-end checks stay current.
 */
using UnityEngine;

public class WaveMethods : WavePool {

	#region General Methods

    public bool AICloseToSpawner( Transform point ) {
        float distanceSqr = 0;

        for( int i = 0; i < activeAIs.Count; ++i ) {
            distanceSqr = (activeAIs[ i ].position - point.position).sqrMagnitude;
            // Compares squared distances to avoid a square root: the default of 5 gives a limit of
            // 25.
            if( distanceSqr <= minDistanceToSpawner * minDistanceToSpawner ) {
                return true;
            }
        }
        return false;
    }

    public int MaxEnemies() {
        if (endless) return -1;

        int max = 0;
        for( int i = 0; i < waveValue.Length; ++i ) {
            for (int j = 0; j < waveValue[i].enemies.Length; ++j ) {
                // Amounts are decremented as enemies spawn, so this sums what is still left to
                // spawn, not the configured total.
                max += waveValue[i].enemies[j].amount;
            }
        }
        return max;
    }

    protected void SpawnNormal() {
        bool emptyWave  = activeWave.Empty;
        bool max        = activeAIs.Count >= activeWave.max;

        AI ai = null;

        if( emptyWave || max ) {
            return;
        }

        if( activeWave[ enemiesIndex ].amount == 0) {
            // An exhausted entry only advances the index; spawning waits for the next call.
            enemiesIndex = ArrayExtensions.Add(activeWave.enemies, enemiesIndex, 1);
            return;
        }

        if( !timer.Over( false ) ) {
            return;
        }

        ai = Component<AI>(activeWave[enemiesIndex].type);

        // A failed spawn leaves the timer and counts unchanged, so the next update retries, and
        // the pooled object stays inactive and free.
        if (!ai || !Spawn(ai.gameObject)) {
            return;
        }

        activeAIs.Add(ai);
        activeWave.RemoveAmount(enemiesIndex, 1);
        spawned++;
        enemiesIndex = ArrayExtensions.Add(activeWave.enemies, enemiesIndex, 1);
        timer.Set(activeWave.time);
    }

    protected void SpawnEndless() {
        if( spawned >= waveEndlessValue.max ) return;
        if (!timer.Over(false)) return;

        // Picks evenly among unlocked types: with enemiesIndex 2, type is 0, 1 or 2.
        int type = Random.Range(0, enemiesIndex + 1);
        activeEnemies = waveEndlessValue.enemies[type];

        AI ai = Component<AI>(activeEnemies.type);
        if (!ai || !Spawn(ai.gameObject)) return;

        activeAIs.Add(ai);
        spawned++;
        timer.Set(waveEndlessValue.time);
    }

    protected void RemoveInactive() {
        for( int i = 0; i < activeAIs.Count; ++i ) {
            if( activeAIs[ i ].gameObject.activeSelf ) {
                continue;
            }
            // Stepping i back stops the element that slides into slot i from being skipped.
            activeAIs.RemoveAt( i-- );
        }
    }

    protected bool Spawn(GameObject gameObject ) {
        Transform point = spawners[ Random.Range( 0, spawners.Length ) ];

        if( AICloseToSpawner( point ) ) {
            return false;
        }

        gameObject.transform.position = point.position;
        gameObject.SetActive( true );
        return true;
    }

    public void AddKill() {
        kills++;
    }

    #endregion
}
