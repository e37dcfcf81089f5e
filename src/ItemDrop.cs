using UnityEngine;

[System.Serializable]
public struct ItemDrop
{
    public const int min = 0;
    public const int max = 100;
    [Range(min, max)]
    public int probablity;
    public ItemType type;
    public bool Spawn()
    {
        // Range(0,100) gives 0..99, so 0 never spawns and 100 always does.
        return Random.Range(min, max) < probablity;
    }
}
