/*
 * Turns damage into points by squaring it, so 3 damage gives 9.
 */
using UnityEngine;

public static class Points
{
    private static readonly int exponent = 2;

    public static int Get(int damage)
    {
        return (int)Mathf.Pow(damage, exponent);
    }
}
