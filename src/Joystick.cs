/*
 * Turns pointer presses and drags on a UI element into a movement axis. A press records where the
 * knob was grabbed, a drag moves the knob within a radius of the base, and a release snaps both
 * back. Axis lies in the XZ plane and is reversed from the knob offset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    Vector3 offset, bottomStart;

    [SerializeField]
    float distance = 2;
    [SerializeField]
    RectTransform top = null, bottom = null;

    public Vector3 Axis { get; protected set; }

    void OnEnable()
    {
        Initialize();
    }

    public virtual void OnPointerDown(PointerEventData data)
    {
        // A press farther than a quarter of the base's rect diagonal from its center counts as
        // outside. A 100×100 base gives r ≈ 35.4 units.
        float sqrMagnitude = (data.position - (Vector2)bottom.position).sqrMagnitude;
        float r = bottom.rect.size.magnitude * 0.25f;

        if (sqrMagnitude > r * r)
        {
            //when user press outside of the bottom, move to the bottom of press position. Joystock floating function
            bottom.position = data.position;
            top.localPosition = Vector3.zero;
        }

        //calculate the offset between the top and the data position
        offset = top.position - (Vector3)data.position;
    }

    public virtual void OnPointerUp(PointerEventData data)
    {
        // bottomStart is captured by Initialize on every enable.
        bottom.position = bottomStart;
        top.localPosition = Vector3.zero;

        UpdateValue(top.localPosition);
    }

    public void OnDrag(PointerEventData data)
    {
        Vector3 value = (Vector3)data.position + offset - bottom.position;
        top.localPosition = Vector3.ClampMagnitude(value, distance);

        UpdateValue(top.localPosition);
    }

    public void Initialize()
    {
        Axis = Vector3.zero;
        
        bottomStart = bottom.transform.position;
    }

    public void UpdateValue(Vector3 value)
    {
        // A knob offset of (2, 0) with distance 2 gives Axis (-1, 0, 0); the knob's Y becomes the
        // axis Z.
        value = -value;
        value /= distance;

        Axis = new Vector3(value.x, 0, value.y);
    }
}
