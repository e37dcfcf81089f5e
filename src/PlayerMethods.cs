/*
 * Player behaviour built on the animator base. It wires the UI joysticks and buttons to shooting
 * and throwing, fills three weapon slots and a throwable from the weapon pool, switches the active
 * slot, and turns stick input into velocity and facing. Initialize must run first, because the
 * other methods read the controls, gameplayUI and slots that it stores. Slot 3 can be replaced by
 * a timed weapon; while that weapon is active with time left, lockWeapon makes slot changes fail,
 * and its timer event puts a pooled projectile back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMethods : PlayerAnimator
{
    protected void Initialize()
    {
        lJoystick = Finder<FinderUI>.Get<Joystick>(Tags.JoystickLeft);
        rJoystick = Finder<FinderUI>.Get<JoystickButton>(Tags.JoystickRight);
        throwButton = Finder<FinderUI>.Get<ButtonUI>(Tags.ThrowButton);
        healthSlider = Finder<FinderUI>.Get<Slider>(Tags.PlayerHealthSlider);

        rJoystick.onPress += Shoot;
        throwButton.down += Throw;

        gameplayUI = Finder<FinderUI>.instance as GameplayUI;

        // This runs after gameplayUI is set, because InitializeWeapons passes the player to it.
        InitializeWeapons();
    }

    protected void InitializeWeapons()
    {
        weaponSlot1 = WeaponPool.Component<Weapon>(WeaponID.Katana);
        weaponSlot2 = WeaponPool.Component<Weapon>(WeaponID.Handgun);
        throwable = WeaponPool.Component<ThrowableWeapon>(WeaponID.Grenade);

        SetWeapon3(true);

        weaponSlot1.SetActive(false);
        weaponSlot1.SetParent(handPoint, true);

        weaponSlot2.SetActive(false);
        weaponSlot2.SetParent(handPoint, true);

        throwable.SetActive(true);
        throwable.SetParent(handPoint, true);

        // The UI receives the slots only after all of them are filled, and slot 3 then becomes the
        // starting weapon.
        gameplayUI.SetWeapons(this as Player);

        SetWeapon3AsActive();
    }

    protected void InitializeHealthSlider()
    {
        healthSlider.maxValue = health;
        healthSlider.value = currentHealth;
    }

    protected void OnLevelCompleted()
    {
        Clear();

        velocity = Vector3.zero;

        animManager.SetSpeed(0f);
    }

    protected void Shoot()
    {
        if (activeWeapon is Firearm)
        {
            Firearm firearm = activeWeapon as Firearm;
            // An empty firearm opens the ammo panel instead of firing. If that panel is already
            // open, the check falls through and WeaponAction1 still runs.
            if (firearm.Bullets == 0 && !gameplayUI.ammoUI.gameObject.activeSelf)
            {
                gameplayUI.ammoUI.Open();
                return;
            }
        }

        activeWeapon.WeaponAction1();
    }

    protected void Throw()
    {
        throwable.WeaponAction1();
    }

    public bool SetActiveWeapon(Weapon weapon)
    {
        if (lockWeapon)
            return false;

        // Only the newly chosen weapon is left visible. A null weapon just hides the old one and
        // leaves none active.
        if (activeWeapon)
            activeWeapon.SetActive(false);

        activeWeapon = weapon;

        if (activeWeapon)
            activeWeapon.SetActive(true);

        return true;
    }

    public void SetWeapon1AsActive()
    {
        if (!SetActiveWeapon(weaponSlot1))
            return;

        gameplayUI.SetWeapon1();
    }

    public void SetWeapon2AsActive()
    {
        if (!SetActiveWeapon(weaponSlot2))
            return;

        gameplayUI.SetWeapon2();
    }

    public void SetWeapon3(bool reset)
    {
        weaponSlot3 = WeaponPool.Component<Weapon>(WeaponID.Projectile);
        // With reset false, the fresh projectile is neither parented nor hidden;
        // UnsetTemporalWeapon3 activates it straight away.
        if(!reset)
            return;

        weaponSlot3.SetParent(handPoint, true);
        weaponSlot3.SetActive(false);
    }

    public void SetWeapon3AsActive()
    {
        if (!SetActiveWeapon(weaponSlot3))
            return;

        gameplayUI.SetWeapon3();
    }

    public void SetTemporalWeaponSlot3(Weapon weapon)
    {
        weaponSlot3 = weapon;
        weaponSlot3.SetParent(handPoint, true);
        // This timer event later restores the pooled projectile through UnsetTemporalWeapon3.
        weaponSlot3.onTimerOver += UnsetTemporalWeapon3;

        SetWeapon3AsActive();
    }

    public void UnsetTemporalWeapon3()
    {
        // The handler is removed before the weapon goes back to the pool, so the weapon's next
        // user does not call back into this player.
        weaponSlot3.onTimerOver -= UnsetTemporalWeapon3;

        WeaponPool.ResetWeapon(weaponSlot3);

        SetWeapon3(false);
        SetWeapon3AsActive();
    }

    protected Vector3 GetLeftAxis()
    {
        return lJoystick.Axis + -Axis.left;
    }

    protected Vector3 GetRightAxis()
    {
        return rJoystick.Axis;
    }

    protected void Move()
    {
        Vector3 direction = gameplayCamera.DirectionXZ(axisLeft);
        // Projecting onto the wall's plane removes the part of the motion pointing into the wall, so
        // the player slides along it; e.g. moving (1,0,0) into a wall with normal (-1,0,0) gives zero.
        velocity = Vector3.ProjectOnPlane(direction, GetCollisionNormal(direction)) * speed;
    }

    protected void Rotate()
    {
        // Zero input keeps the last facing, since LookRotation needs a non-zero direction.
        if (axisRight.magnitude == 0)
            return;

        Vector3 direction = gameplayCamera.DirectionXZ(axisRight);
        transform.rotation = Quaternion.LookRotation(direction);
    }

    protected Vector3 GetCollisionNormal(Vector3 direction)
    {
        RaycastHit hit = BoxCast(direction);
        // When no wall is hit the normal is zero, and ProjectOnPlane then leaves the direction
        // unchanged.
        return null == hit.collider ? Vector3.zero : hit.normal;
    }

    protected RaycastHit BoxCast(Vector3 direction)
    {
        RaycastHit hit;
        // The box is 0.5 by 2 by 0.5 around center, which is one unit above position, so it spans
        // from the feet to two units up. It is swept 0.5 units against wallLayer only and ignores
        // triggers.
        Vector3 halfExtents = new Vector3(0.25f, 1, 0.25f);

        Physics.BoxCast(center, halfExtents, direction, out hit, Quaternion.identity, 0.5f, wallLayer, QueryTriggerInteraction.Ignore);

        return hit;
    }
}
