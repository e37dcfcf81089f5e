/*
 * Marker that moves the level's Player or Camera, found through Finder<LevelManager>, to its own
 * position and rotation on Start, then hides its marker graphics. Spawn is public so the object
 * can be placed again later.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public enum ObjectType
    {
        Player, Camera
    }

    [SerializeField]
    ObjectType objectType = ObjectType.Player;
    [SerializeField]
    GameObject graphics = null;

    public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

    void Start()
    {
        Spawn();
        DeactiveGraphics();
    }

    public void Spawn()
    {
        Transform pivot = null;

        switch (objectType)
        {
            case ObjectType.Player:
                pivot = Finder<LevelManager>.Get<Player>().transform;
                break;

            case ObjectType.Camera:
                pivot = Finder<LevelManager>.Get<Camera>().transform;
                break;
        }

        // Only the world position and rotation are copied; the target's scale and parent stay as
        // they are.
        pivot.position = position;
        pivot.rotation = rotation;
    }

    void DeactiveGraphics()
    {
        // graphics is optional; an unassigned reference is skipped.
        if (graphics) graphics.SetActive(false);
    }
}
