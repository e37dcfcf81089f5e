/*
 * A thrown grenade that, once enabled, runs a fuse and blinks its material between white and red.
 * When the fuse runs out it takes an explosion from the shared pool, blasts it at its own
 * position, hides itself, spawns a hit effect and plays its sound if one is set. The explosion
 * pool is looked up on the first enable and kept for later throws.
 */
using UnityEngine;

public class Grenade : ProjectileGrenade {

    [SerializeField]
    protected AudioClip audioClip;
    [SerializeField]
    protected Explosion.Values explosionValues;
    [SerializeField]
    protected float time;
    [SerializeField]
    protected Renderer renderer;

    Timer detonationTimer = new Timer();
    Timer blinkTimer = new Timer();

    Color color;

    PoolValue pool;

    protected override void OnEnable() {
        base.OnEnable();
        
        // The fuse restarts on every enable, so a pooled grenade gets a fresh countdown each time
        // it is reused.
        detonationTimer.Set(time);
        blinkTimer.Set(0.25f);
        // The colour is applied before it is swapped, so the first blink shows white and the next
        // shows red.
        color = Color.white;

        if(pool == null)
            pool = Pool.Get(PoolKey.Explosion);
    }

    void Update()
    {
        if (detonationTimer.Over())
            Detonate();

        if (blinkTimer.Over(true)) {
            renderer.material.color = color;
            color = color == Color.white ? Color.red : Color.white;
        }
    }

    public void Detonate() {
        SetExplosion();

        trail.Clear();
        trail.enabled = true;
        // Deactivating the object stops Update, so the fuse check no longer runs.
        gameObject.SetActive(false);
        SpawnHitEffect(position, transform.rotation);

        if(null != audioClip)
            Audio.PlayOneShot_RandomPitch(position, audioClip);
    }

    void SetExplosion() {
        Explosion explosion = pool.Component<Explosion>();

        if(!explosion)
            return;

        // The flag is cleared before the object is enabled, and the blast is then started with
        // this grenade's values and position.
        explosion.blastOnEnable = false;
        explosion.gameObject.SetActive(true);
        explosion.Blast(explosionValues, position);
    }
}
