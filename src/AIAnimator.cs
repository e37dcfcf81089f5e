using UnityEngine;

public class AIAnimator : AIProperties
{
    [System.Serializable]
    public class AnimatorManager
    {
        [SerializeField]
        protected Animator _animator = null;

        /// <summary>
        /// Hashes of the "Walk" (bool) and "Attack" (trigger) parameters; the cached IDs skip a
        /// string lookup.
        /// </summary>
        public static int WalkID = 765711723;
        public static int AttackID = 1080829965;

        public void Initialize(Animator animator)
        {
            _animator = animator;
        }
        public void SetWalk(bool value)
        {
            _animator.SetBool(WalkID, value);
        }
        public void TriggerAttack()
        {
            _animator.SetTrigger(AttackID);
        }
    }

    protected AnimatorManager animManager = new AnimatorManager();
}
