/*
 * Hides bound effects whenever an animator state with this behaviour finishes. It uses the
 * AnimBindEffect that AnimBindEffect.Awake placed on the Animator's object.
 */
using UnityEngine;

namespace SolbeTro
{
    public class AnimStateToBindEffect : StateMachineBehaviour
    {

        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            AnimBindEffect anim = animator.GetComponent<AnimBindEffect>();
            // Nothing happens when that object has no AnimBindEffect.
            if (anim) anim.HideAnimEffect();
        }
    }
}
