/*
 * A contract for anything that takes hits; AI implements it and ignores hits once its health is
 * zero.
 */
using UnityEngine;

public interface IDamage
{
    void AddDamage(int damage, Vector3 direction);
}
