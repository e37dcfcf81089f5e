/*
 * Holds an inspector-edited list of entries, each pairing a script name with an Animator and a
 * destination object.
 */
using UnityEngine;

public class AnimatorParamGenerator : MonoBehaviour
{
    [SerializeField] private Element[] element;

    [System.Serializable] public struct Element
    {
        [SerializeField] private string scriptName;
        [SerializeField] private Animator animator;
        [SerializeField] private Object scriptDestination;
    }
}
