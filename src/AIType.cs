/// <summary>
/// Three enemy kinds; AIProperties stores one as _type, separately from behaviour and the sweep
/// flag.
/// </summary>
public enum AIType
{
    Shooter,
    Exploder,
    Sweeper
}
