/*
 * A second firing contract that takes an origin Transform instead of a direction, damage or range.
 */
using UnityEngine;

public interface IProjectileGravity
{
    void Fire(Vector3 start, Transform origin, LayerMask layer);
}
