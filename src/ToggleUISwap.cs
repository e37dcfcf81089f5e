/*
 * Shows goA while the toggle is on and goB while it is off, updating on Awake and on every change.
 * Other code can attach its own toggle listeners through the wrapper methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ToggleUISwap : MonoBehaviour
{
    [SerializeField]
    protected Toggle toggle = null;
    [SerializeField]
    protected GameObject goA = null, goB = null;

    public bool isOn { get { return toggle.isOn; } }

    void Awake()
    {
        UpdateObjects(toggle.isOn);
        toggle.onValueChanged.AddListener(UpdateObjects);
    }

    protected void UpdateObjects(bool value)
    {
        // Reads toggle.isOn rather than value; both match when the call comes from onValueChanged.
        goA.SetActive(toggle.isOn);
        goB.SetActive(!toggle.isOn);
    }

    public void AddListener(UnityAction<bool> call)
    {
        toggle.onValueChanged.AddListener(call);
    }

    public void RemoveListener(UnityAction<bool> call)
    {
        toggle.onValueChanged.RemoveListener(call);
    }

    public void ClearListeners()
    {
        toggle.onValueChanged.RemoveAllListeners();
        // The swap handler is added back after clearing, so the two objects keep following the
        // toggle.
        toggle.onValueChanged.AddListener(UpdateObjects);
    }
}
