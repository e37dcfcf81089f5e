/*
 * Forwards a parameterless Action call to whatever is subscribed to onAction, and does nothing
 * when there are no subscribers; Player subscribes its footstep sound.
 */
using UnityEngine;
using UnityEngine.Events;

public class Listener : MonoBehaviour
{
    // Events

    public delegate void OnAction();
    public OnAction onAction = null;

    // Methods
    
    public void Action()
    {
        if(onAction != null)
        {
            onAction();
        }
    }
}
