/*
 * Maps a value from 0 to 1, such as a scrollbar position, onto a cross-platform axis from -1 to 1:
 * 0 gives -1, 0.5 gives 0 and 1 gives 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class InputAxisScrollbar : MonoBehaviour
    {
        public string axis;


        private void Update()
        {
        }
        public void HandleInput(float value)
        {
            CrossPlatformInputManager.SetAxis(axis, value * 2f - 1f);
        }
    }
}
