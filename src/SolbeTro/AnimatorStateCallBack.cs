/*
 * Sits on animator states and forwards each enter and exit to the AnimatorManager that Init
 * registered. It also clears IsShow when Show1 or Show2 exits, which releases the show coroutines
 * waiting on that flag.
 */
using UnityEngine;

namespace SolbeTro
{
    public class AnimatorStateCallBack : StateMachineBehaviour
    {
        /// <summary>
        /// Null until AnimatorManager.Init assigns it. Every callback checks it first.
        /// </summary>
        [HideInInspector]
        public AnimatorManager animatorController;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (animatorController != null)
            {
                animatorController.MotionEnterHandler(stateInfo.shortNameHash);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (animatorController != null)
            {
                animatorController.MotionExitHandler(stateInfo.shortNameHash);
            }
            if (animatorController != null)
            {
                if (stateInfo.IsName("Show1") || stateInfo.IsName("Show2"))
                {
                    animatorController.IsShow = false;
                }
            }
        }
    }
}
