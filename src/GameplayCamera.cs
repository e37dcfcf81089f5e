/*
 * Follows the player in LateUpdate across X and Z, keeping the camera's own height plus a
 * horizontal offset.
 */
using UnityEngine;

public class GameplayCamera : MonoBehaviour
{
    private Transform target;

    private Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    [SerializeField] private Vector3 offset;

    void Start()
    {
    	var player = Finder<LevelManager>.Get<Player>();

        target = player.transform;
    }

    void LateUpdate()
    {
        Vector3 desiredPosition = target.position;

        desiredPosition.y = position.y;

       	// Zeroing offset.y keeps the inspector value from changing the camera's height.
       	offset.y = 0f;

        desiredPosition += offset;

        // Moves at most Time.deltaTime / 0.05, that is 20 units per second; at 60 fps about 0.33
        // per frame.
        position = Vector3.MoveTowards(position, desiredPosition, Time.deltaTime / 0.05f);
    }

    public Vector3 DirectionXZ(Vector3 from)
    {
        // The inverse rotation undoes the one applied, so the result is from with y set to zero.
        return transform.InverseTransformDirection(transform.forward * from.z + transform.right * from.x);
    }
}
