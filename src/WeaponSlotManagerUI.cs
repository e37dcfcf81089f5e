/*
 * Tracks which one of a fixed set of weapon slots is highlighted, starting with none, marked as
 * -1.
 */
using UnityEngine;

[System.Serializable]
public class WeaponSlotManagerUI {

    public int index { get; protected set; }

    private WeaponSlotUI[] slots;

    public WeaponSlotManagerUI(WeaponSlotUI[] slots) {
        index = -1;
        this.slots = slots;
    }

    public void SetActive(int index) {
        if (this.index != -1)
            slots[this.index].Active(false);

        // The previous slot is unhighlighted first; out-of-range requests are clamped, so with 4
        // slots an index of 7 selects slot 3.
        index = Mathf.Clamp(index, 0, slots.Length - 1);
        this.index = index;
        slots[this.index].Active(true);
    }
}
