/*
 * A reusable blast sphere. It grows from zero to the configured radius while fading in, and while
 * it grows, anything entering its trigger is pushed away from the centre and damaged. It then
 * fades out and deactivates itself. A blast starts on enable when blastOnEnable is set, or when a
 * caller passes values and a position to Blast, as ExplosiveDamageable does with a pooled
 * instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Explosion : MonoBehaviour
{
    /// <summary>
    /// True only during the growth phase; OnTriggerEnter ignores contacts at any other time.
    /// </summary>
    private bool active = false;
    private SphereCollider _collider = null;
    private Renderer _renderer = null;
    [System.Serializable]
    public struct Values
    {
        public int damage;
        public float radius;
        public float force;
    }
    [SerializeField]
    private Values _values = new Values ();
    /// <summary>
    /// Uses the collider's own radius, so the transform scale that Scale animates does not change
    /// this value.
    /// </summary>
    public float diameter
    {
        get
        {
            return _collider.radius + _collider.radius;
        }
    }
    /// <summary>
    /// When true, enabling the object starts a blast with the serialized values at the current
    /// position.
    /// </summary>
    public bool blastOnEnable = false;
    [SerializeField]
    private float expanseTime;
    [SerializeField]
    private float fadeTime;
    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }
    public Vector3 scale
    {
        get { return transform.localScale; }
        protected set { transform.localScale = value; }
    }

    private void Awake()
    {
        _collider = GetComponent<SphereCollider>();
        _renderer = GetComponentInChildren<Renderer>();
    }
    private void OnEnable()
    {
        if(!blastOnEnable)
        {
            return;
        }
        Blast();
    }
    private void OnTriggerEnter(Collider o)
    {
        if(!active)
        {
            return;
        }
        int damage = _values.damage;
        float force = _values.force;
        if(o.attachedRigidbody)
        {
            // The push points away from the centre and has the same force at any distance.
            Vector3 direction = o.transform.position -  position;
            o.attachedRigidbody.AddForce (direction.normalized * force, ForceMode.Impulse);
        }
        IDamage damageable = o.GetComponent<IDamage> ();
        if(damageable == null)
        {
            return;
        }
        // Damage is passed with a zero direction, so a Damageable's own impulse is zero; the push
        // comes only from the force above.
        damageable.AddDamage (damage, Vector3.zero);
    }
    public void Initialize()
    {
        // Resets to zero size and full transparency, so each reuse starts from the same state.
        scale = Vector3.zero;
        Color color = _renderer.material.color;
        _renderer.material.color = new Color (color.r, color.g, color.b, 0);
    }
    public void Blast()
    {
        Initialize ();
        active = true;
        StartCoroutine (Scale ());
    }
    public void Blast(Values values, Vector3 position)
    {
        Initialize ();
        active = true;
        // Values are stored before Scale starts, because the coroutine reads _values.radius on
        // every frame.
        _values = values;
        this.position = position;
        StartCoroutine (Scale ());
    }
    private IEnumerator Scale()
    {
        float scaleTime = 0;
        float scaleValue = 0;
        float alpha = 0;
        Color color = _renderer.material.color;
        _renderer.material.color = new Color (color.r, color.g, color.b, alpha);
        // An exact comparison can end this loop because MoveTowards returns the target itself once
        // it is within one step.
        while(scaleValue != _values.radius)
        {
            // scaleTime builds up, so each frame's step is larger than the last; with expanseTime
            // 1 at 60 fps the steps are about 1/60, 2/60, 3/60, so growth speeds up. Alpha uses
            // the same step and stops at 1.
            scaleTime += Time.deltaTime / expanseTime;
            scaleValue = Mathf.MoveTowards (scaleValue, _values.radius, scaleTime);
            alpha = Mathf.MoveTowards(alpha, 1.0f, scaleTime);
            _renderer.material.color = new Color(color.r, color.g, color.b, alpha);
            scale = new Vector3(scaleValue, scaleValue, scaleValue);
            yield return null;
        }
        // Damage ends once full size is reached; only the fade follows.
        active = false;
        float colorTime = 0;
        while(true)
        {
            // The same growing step now brings alpha down to 0, and the exact check against 0
            // works for the same reason as above.
            colorTime += Time.deltaTime / fadeTime;
            alpha = Mathf.MoveTowards(alpha, 0, colorTime);
            _renderer.material.color = new Color(color.r, color.g, color.b, alpha);
            if(alpha == 0)
            {
                End();
                yield break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Deactivates instead of destroying, so the object stays available to be taken and blasted
    /// again.
    /// </summary>
    private void End()
    {
        gameObject.SetActive (false);
    }
}
