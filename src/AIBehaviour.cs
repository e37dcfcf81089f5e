/// <summary>
/// Two attack behaviours, Shooter and Explosive; AIProperties keeps one per enemy in its behaviour
/// field.
/// </summary>
public enum AIBehaviour
{
    Shooter,
    Explosive
}
