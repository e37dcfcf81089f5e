/*
 * Floating world-space text. Set stores the text, color and a duration. Spawn places the text at
 * start, turns it relative to the camera, and tweens it to end; Fade then fades the label out and
 * deactivates the object so it can be reused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TextUI : MonoBehaviour
{
    float time;
    Text label;
    Transform cameraPoint;
    Transform originalParent;

    public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

    void Awake()
    {
        label = GetComponentInChildren<Text>();
    }

    public void Set(string text, Color color, float time)
    {
        label.text = text;
        // Assigning the color also replaces the alpha that the previous fade left at 0.
        label.color = color;

        this.time = time;
    }

    public void Spawn(Vector3 start, Vector3 end)
    {
        position = start;

        if (!gameObject.activeSelf) gameObject.SetActive(true);

        cameraPoint = Finder<LevelManager>.Get<Camera>().transform;
        // LookRotation of the camera-to-text vector points the text's forward axis away from the
        // camera.
        if(cameraPoint) rotation = Quaternion.LookRotation(position - cameraPoint.position);

        // The duration is split 20% move and 80% fade: a time of 1 gives a 0.2 s eased move, then
        // a 0.8 s fade.
        transform.DOMove(end, time * 0.2f).SetEase(Ease.OutCubic).OnComplete(Fade);
    }

    void Fade()
    {
        label.DOFade(0, time * 0.8f).OnComplete(()=> {
            gameObject.SetActive(false);
        });
    }

    public void Spawn(Vector3 start, Vector3 end, string text, Color color, float time)
    {
        Set(text, color, time);
        // Set must run first, because Spawn reads time to size both tweens.
        Spawn(start, end);
    }
}
