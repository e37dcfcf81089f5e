/// <summary>
/// The last three are named as the ItemType values, so an item's pool is found from its type by
/// name.
/// </summary>
public enum PoolKey
{
    Explosion,
    AudioSource,
    Text,
    ProjectileSFX,
    Ray,
    Rocket,
    Bullet,
    Grenade,
    LimbExplosion,
    Ammo,
    ThrowableAmmo,
    Health
}
