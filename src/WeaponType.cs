/// <summary>
/// Three weapon categories, separate from WeaponID, which names the five weapons.
/// </summary>
public enum WeaponType
{
    Saw,
    Firearm,
    Throwable
}
