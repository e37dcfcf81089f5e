/*
 * Tracks integer hit points for an object: each hit subtracts the damage, flashes the renderer red
 * for half a second and pushes the rigidbody, and reaching zero calls the overridable Destroy,
 * which here just deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class Damageable : MonoBehaviour, IDamage
{
    [SerializeField]
    private int health = 0;
    [SerializeField]
    private new Renderer renderer;
    [SerializeField]
    private Rigidbody physics;
    public void AddDamage(int damage, Vector3 direction)
    {
        // Zero health means the object is already destroyed or was never given health, so later
        // hits do nothing.
        if(health == 0)
        {
            return;
        }
        // Clamped at zero; for example, health 3 and damage 5 give 0, which calls Destroy with no
        // flash and no push.
        health = Mathf.Max(0, health - damage);
        if(health == 0)
        {
            Destroy();
            return;
        }
        StartCoroutine(InternalDamage());
        physics.AddForce(direction.normalized * damage, ForceMode.Impulse);
    }
    private IEnumerator InternalDamage()
    {
        renderer.material.color = Color.red;
        yield return new WaitForSeconds(0.5f);
        renderer.material.color = Color.white;
    }
    protected virtual void Destroy()
    {
        gameObject.SetActive(false);
    }
}
