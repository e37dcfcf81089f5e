/*
 * Holds one shared constant, a 0.4 second value named stepsTime, readable without an instance.
 */
using UnityEngine;

public class Entity
{
    public static readonly float stepsTime = 0.4f;
}
