/*
 * An obstacle that optionally starts a named animator state on init, hurts the current role on
 * contact, and is knocked away by the role's shield. Init must run before TouchPlayerShield,
 * because Init fetches the Animator that the shield handler writes to.
 */
using UnityEngine;

namespace SolbeTro {
    public class AirShipObs : ObstacleBase {
        public string spilyAnimationState;
        private Animator animator;

        public override void Init() {
            base.Init();
            animator = GetComponent<Animator>();
            // Root motion is switched on only when a state name is set.
            if (spilyAnimationState != string.Empty) {
                animator.applyRootMotion = true;
                animator.Play(spilyAnimationState);
            }
        }
        
        public override void GetItem()
        {
            if (!isActive)
            {
                return;
            }
            // Role ids up to 3 get the boy hurt sound and every higher id gets the girl one, e.g.
            // id 3 plays G_BeHurt_Boy and id 4 plays G_BeHurt_Girl.
            if (Singleton<RoleModel>.Instance.GetCurRoleInfo().Id <= 3)
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_BeHurt_Boy);
            }
            else
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_BeHurt_Girl);
            }
            RoleController.Instance.GetHurt(hurt);
        }

        public override void TouchPlayerShield() {
            if (!isActive) {
                return;
            }
            // A one-time shield is used up after knocking this obstacle away, while a lasting
            // shield knocks it away and stays on; with neither shield, nothing happens.
            if (RoleController.Instance.isOneceShield) {
                animator.applyRootMotion = true;
                AttackAway();
                RoleController.Instance.EndOneceShield();                
            }
            else if(RoleController.Instance.isShield) {
                animator.applyRootMotion = true;
                AttackAway();
            }
        }
    }
}
