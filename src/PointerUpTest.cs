/*
 * Pointer down and up handlers that do nothing when called.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerUpTest : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData data)
    {
    }

    public void OnPointerUp(PointerEventData data)
    {
    }
}
