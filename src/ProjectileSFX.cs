/*
 * A pooled particle burst: Spawn moves it to the given point and rotation, activates it and emits
 * a random number of particles, and Update turns it off once the system is no longer emitting.
 */
using UnityEngine;

public class ProjectileSFX : MonoBehaviour {

    private ParticleSystem particles;

    private int min = 15;
    private int max = 30;

    public Vector3 position {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Quaternion rotation {
        get { return transform.rotation; }
        set { transform.rotation = value; }
    }

    void Awake() {
        // The particle system is cached here because both Update and Spawn use it.
        particles = GetComponent<ParticleSystem>();
    }

    private void Update() {
        if (!particles.isEmitting)
            gameObject.SetActive(false);
    }

    public void Spawn(Vector3 position, Quaternion rotation) {
        this.position = position;
        this.rotation = rotation;

        gameObject.SetActive(true);
        // The integer Random.Range excludes its maximum, so 15 to 29 particles are emitted.
        particles.Emit(Random.Range(min, max));
    }
}
