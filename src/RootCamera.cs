/*
 * Shakes the camera's transform through DOTween for 0.8 seconds with vibrato 10, randomness 90, no
 * snapping and fade out; the parameterless call shakes only vertically by 0.8.
 */
using UnityEngine;
using DG.Tweening;

public class RootCamera : MonoBehaviour
{
    public void Shake()
    {
        this.transform.DOShakePosition(0.8f, new Vector3(0, 0.8f, 0), 10, 90, false, true);
    }

    public void Shake(Vector3 strength)
    {
        this.transform.DOShakePosition(0.8f, strength, 10, 90, false, true);
    }

    public void Shake(float strength)
    {
        this.transform.DOShakePosition(0.8f, strength, 10, 90, false, true);
    }
}
