/*
 * Wraps a Unity Animator so tutorial code can fire and clear the tutorial's animation triggers.
 * The nested AnimatorManager holds the Animator and pairs each Trigger method, which sets a
 * trigger by its int ID, with an Unset method that resets the same trigger. A subclass owns the
 * animManager instance and must hand it an Animator through Initialize before any trigger call.
 */
using UnityEngine;

#pragma warning disable 0649

public class TutorialAnimator : MonoBehaviour {

    /// <summary>
    /// Created here rather than loaded with the scene, so its animator field stays unset until
    /// Initialize runs.
    /// </summary>
    protected AnimatorManager animManager = new AnimatorManager();

    [System.Serializable]
    public class AnimatorManager {

        #region Constants

        /// <summary>
        /// Each name is paired with an int ID; the Trigger and Unset methods pass only the ID to
        /// the Animator.
        /// </summary>
        public static string	RightJoystick		= "RightJoystick";
        public static int		RightJoystickID		= -1512135640;

        public static string	LeftJoystick		= "LeftJoystick";
        public static int		LeftJoystickID		= 2124317541;

        public static string	Buttons				= "Buttons";
        public static int		ButtonsID			= -1931363286;

        public static string	Grenade				= "Grenade";
        public static int		GrenadeID			= -1520575955;

        public static string	Tap					= "Tap";
        public static int		TapID				= -1206422364;

        public static string	Sleep				= "Sleep";
        public static int		SleepID				= -822940248;

        public static string	Exit				= "Exit";
        public static int		ExitID				= 876292912;

        #endregion

        #region Variables

        [SerializeField]
        protected Animator animator;

        #endregion

        #region General Methods

        /// <summary>
        /// Replaces any animator set earlier; every Trigger and Unset call goes through the one
        /// given here.
        /// </summary>
        public void Initialize(Animator animator) {
            this.animator = animator;
        }

        #endregion

        #region Trigger / Unset

        public void TriggerRightJoystick() {
            animator.SetTrigger(RightJoystickID);
        }

        public void UnsetRightJoystick() {
            // ResetTrigger clears a trigger that was set but not yet consumed by a transition, so
            // a stale request cannot fire later.
            animator.ResetTrigger(RightJoystickID);
        }

        public void TriggerLeftJoystick() {
            animator.SetTrigger(LeftJoystickID);
        }

        public void UnsetLeftJoystick() {
            animator.ResetTrigger(LeftJoystickID);
        }

        public void TriggerButtons() {
            animator.SetTrigger(ButtonsID);
        }

        public void UnsetButtons() {
            animator.ResetTrigger(ButtonsID);
        }

        public void TriggerGrenade() {
            animator.SetTrigger(GrenadeID);
        }

        public void UnsetGrenade() {
            animator.ResetTrigger(GrenadeID);
        }

        public void TriggerTap() {
            animator.SetTrigger(TapID);
        }

        public void UnsetTap() {
            animator.ResetTrigger(TapID);
        }

        public void TriggerSleep() {
            animator.SetTrigger(SleepID);
        }

        public void UnsetSleep() {
            animator.ResetTrigger(SleepID);
        }

        public void TriggerExit() {
            animator.SetTrigger(ExitID);
        }

        public void UnsetExit() {
            animator.ResetTrigger(ExitID);
        }

        #endregion
    }
}
