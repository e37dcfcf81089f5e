/*
 * A contract for firing a projectile from a start point along a direction, with damage, range and
 * a layer mask.
 */
using UnityEngine;

public interface IProjectile
{
    void Fire(Vector3 start, Vector3 direction, int damage, float range, LayerMask layer);
}
