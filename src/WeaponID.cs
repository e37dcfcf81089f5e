/// <summary>
/// Minigun is the timed pickup weapon.
/// </summary>
public enum WeaponID
{
    Katana,
    Handgun,
    Grenade,
    Projectile,
    Minigun
}
