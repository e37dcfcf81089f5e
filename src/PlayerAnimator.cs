/*
 * Adds an animator wrapper that reads and writes the animator's speed float by a stored integer
 * id; Initialize must supply the Animator before SetSpeed or GetSpeed is called.
 */
using UnityEngine;

public class PlayerAnimator : PlayerProperties
{
    [System.Serializable]
    public class AnimatorManager
    {
        [SerializeField]
        protected Animator _animator = null;

        public static string Speed = "Speed";
        /// <summary>
        /// SetSpeed and GetSpeed use this integer id; the Speed string is not used by them.
        /// </summary>
        public static int SpeedID = -823668238;

        public Animator animator
        {
            get
            {
                return _animator;
            }
        }

        public void Initialize(Animator animator)
        {
            _animator = animator;
        }
        public void SetSpeed(float value)
        {
            _animator.SetFloat(SpeedID, value);
        }
        public float GetSpeed()
        {
            return _animator.GetFloat(SpeedID);
        }
    }

    protected AnimatorManager animManager = new AnimatorManager(); 
}
