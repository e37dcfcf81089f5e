/*
 * Pickups that act when an object tagged as the player enters the trigger. Depending on the type,
 * an item adds ammo to the player's third weapon slot if it holds a Firearm, adds to the throwable
 * slot, or heals. It shows floating text from the text pool and then deactivates.
 */
using UnityEngine;

public enum ItemType
{
    Ammo,
    ThrowableAmmo,
    Health
}

public class Item : MonoBehaviour
{
    [SerializeField]
    private int amount = 0;
    [SerializeField]
    private ItemType _type = ItemType.Ammo;
    [SerializeField]
    private Color textColor;
    private void OnTriggerEnter(Collider o)
    {
        // Other contacts leave the item active and untouched.
        if(!o.CompareTag(Tags.Player))
        {
            return;
        }
        switch(_type)
        {
            case ItemType.Ammo:
                Ammo();
                break;
            case ItemType.ThrowableAmmo:
                ThrowableAmmo();
                break;
            case ItemType.Health:
                Health();
                break;
        }
        // Deactivated even when nothing was added, for example when slot 3 has no firearm, so the
        // pickup is always used up.
        gameObject.SetActive(false);
    }
    private void Ammo()
    {
        Player player = Finder<LevelManager>.Get<Player>(Tags.Player);
        // The text is spawned before the slot checks, so it appears even when no ammo can be
        // given.
        SpawnText(player.position, "Ammo");
        if(null == player.WeaponSlot3)
        {
            return;
        }
        Firearm firearm = player.WeaponSlot3 as Firearm;
        if (null == firearm)
        {
            return;
        }
        firearm.AddAmmo(amount);
        GameplayUI ui = FinderUI.instance as GameplayUI;
        if(!ui.ammoUI.gameObject.activeSelf)
        {
            return;
        }
        ui.ammoUI.Close();
    }
    private void ThrowableAmmo()
    {
        Player player = Finder<LevelManager>.Get<Player>(Tags.Player);
        SpawnText(player.position, "Grenade");
        if(null == player.ThrowableSlot)
        {
            return;
        }
        player.ThrowableSlot.Add(amount);
    }
    private void Health()
    {
        Player player = Finder<LevelManager>.Get<Player>(Tags.Player);
        // AddHealth caps at the player's maximum, but the text still shows the full amount.
        player.AddHealth(amount);
        SpawnText(player.position, "HP");
    }
    private void SpawnText(Vector3 position, string text)
    {
        // The text starts 2 units above the position and moves up 0.5 more; for example, amount 30
        // with "HP" shows "HP + 30".
        position += Vector3.up * 2f;
        TextUI _text = Pool.Component <TextUI> (PoolKey.Text);
        text = string.Format("{0} + {1}", text, amount);
        _text.Spawn(position, position + Vector3.up * 0.5f, text, textColor, 5f);
    }
}
