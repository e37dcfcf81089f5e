/*
 * A Joystick that also calls onPress once per frame for as long as a pointer is held down on it,
 * and keeps the inherited axis behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoystickButton : Joystick
{
    public delegate void OnPress();
    public OnPress onPress;

    bool pressed = false;

    void Update()
    {
        if (!pressed) return;
        if (onPress != null) onPress();
    }

    public override void OnPointerDown(PointerEventData data)
    {
        base.OnPointerDown(data);
        pressed = true;
    }

    public override void OnPointerUp(PointerEventData data)
    {
        base.OnPointerUp(data);
        pressed = false;
    }
}
