/*
 * Destroys its game object once a timer, armed in Start with the public time value, reports that
 * it is over.
 */
using UnityEngine;

public class DestroyOverTime : MonoBehaviour
{
    private Timer timer = new Timer();
    public float time = 1.0f;
    private void Start()
    {
        timer.Set(time);
    }
    private void Update()
    {
        if(timer.Over(false))
        {
            Destroy(gameObject);
        }
    }
}
