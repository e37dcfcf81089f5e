/*
 * A hitscan shot. Fire raycasts up to range against the layer mask, draws a line from the start to
 * the hit point or to the end of the range, and moves a collider to that end point. If something
 * is hit, it also spawns a hit effect and applies damage. OnEnable records the current frame;
 * Update uses it to turn the collider off in a later frame, which starts a fade of the line, and
 * the object disables itself when the fade ends.
 */
using UnityEngine;
using System.Collections;

public class ProjectileRay : Projectile, IProjectile {

    [SerializeField]
    protected Collider collider;

    [SerializeField]
    protected LineRenderer line;

    [SerializeField]
    protected Color startColor;

    [SerializeField]
    protected Color endColor;

    protected int frame;

    void OnEnable()
    {
        frame = Time.frameCount;
        line.enabled = false;
        collider.enabled = false;
    }

    void Update()
    {
        // The collider stays on for at least the frame in which the object was enabled.
        if(Time.frameCount > frame && collider.enabled)
            UnsetCollision();
    }

    void SetCollision(Vector3 start, Vector3 point) {
        collider.enabled = true;
        position = point;
        line.enabled = true;

        line.SetPositions(new Vector3[] { start, point });
        line.startColor = startColor;
        line.endColor = endColor;
    }

    void UnsetCollision()
    {
        collider.enabled = false;
        StartCoroutine(Fade());
    }

    public void Fire(Vector3 start, Vector3 direction, int damage, float range, LayerMask layer) {
        Ray ray = new Ray(start, direction);
        Physics.Raycast(ray, out RaycastHit hit , range, layer);

        // A miss draws the line to full range and returns without an effect or damage.
        if (!hit.collider) {
            SetCollision(start, start + direction * range);
            return;
        }
        else {
            SetCollision(start, hit.point);
            // The effect is turned to face back toward the start point.
            SpawnHitEffect(hit.point, Quaternion.LookRotation(start - hit.point));
        }

        IDamage dmg = hit.collider.GetComponent<IDamage>();

        if (dmg == null)
            return;

        dmg.AddDamage(damage, direction);
    }

    IEnumerator Fade()
    {
        float startAlpha = startColor.a;
        float endAlpha = endColor.a;
        // If both line alphas are already zero, the loop is skipped and the object is disabled at
        // once.
        bool fading = line.startColor.a > 0.0f || line.endColor.a > 0.0f;

        while(fading) {

            // Alpha falls by 0.5 per second from the configured colours, so a fully opaque end
            // takes two seconds to vanish.
            startAlpha = Mathf.MoveTowards(startAlpha, 0.0f, Time.deltaTime * 0.5f);
            endAlpha = Mathf.MoveTowards(endAlpha, 0.0f, Time.deltaTime * 0.5f);

            line.startColor = new Color(startColor.r, startColor.g, startColor.b, startAlpha);
            line.endColor = new Color(endColor.r, endColor.g, endColor.b, endAlpha);

            fading = startAlpha > 0.0f || endAlpha > 0.0f;

            yield return null;
        }

        gameObject.SetActive(false);
    }
}
