/*
 * Keeps the mobile control rig's children active and makes sure the scene has an EventSystem.
 * Because of ExecuteInEditMode, OnEnable also runs in the editor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    [ExecuteInEditMode]
    public class MobileControlRig : MonoBehaviour
    {
        private void OnEnable()
        {
            CheckEnableControlRig();
        }

        private void Start()
        {
            // Inject a standalone input module in place if no event system exists :
            EventSystem system = FindObjectOfType<EventSystem>();
            // An EventSystem with a StandaloneInputModule is created only if none is found in the
            // scene.
            if (system == null)
            {
                var obj = new GameObject("EventSystem");
                obj.AddComponent<EventSystem>();
                obj.AddComponent<StandaloneInputModule>();
            }
        }

        private void CheckEnableControlRig()
        {
            // Always passes true, so every direct child is activated; foreach over a Transform
            // visits direct children only, not deeper descendants.
            EnableControlRig(true);
        }

        private void EnableControlRig(bool enabled)
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(enabled);
            }
        }
    }
}
