using UnityEngine;

public class AI : AIStateMachine, IDamage
{
    public void AddDamage(int damage, Vector3 direction)
    {
        // A dead enemy ignores hits, so its kill scores once.
        if (currentHealth == 0)
            return;

        // Clamped at zero, since the dead state fires only at exactly 0.
        currentHealth = Mathf.Max(0, currentHealth - damage);

        if (sweep)
        {
            aggro = true;
            aggroTimer.Set(aggroTime);
        }

        if (currentHealth == 0)
            (Finder<LevelManager>.instance as LevelManager).AddPoints(Points.Get(2));
    }
}
