/*
 * Empty ScriptableObject subclass with no fields or behaviour.
 */
using UnityEngine;

public class ScriptableDataSelect : ScriptableObject {
}
