/*
 * A thorn obstacle that plays a spread animation when found and hurts the role on contact. Init
 * moves the controller of the Model child onto its first child's Animator and destroys the
 * Animator on Model. Because of this, later Inits find no Animator on Model and keep using the
 * existing one.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro {
    public class JingjiObs : ObstacleBase {

        private Animator anim;

        public override void Init () {
            // An inactive thorn skips all setup, including base.Init.
            if (!isActive) {
                return;
            }
            base.Init ();
            Transform trans = transform.FindChildByName ("Model");
            if (trans != null) {
                anim = trans.GetChild (0).GetComponent<Animator> ();
                Animator animator;
                if ((animator = trans.GetComponent<Animator> ()) != null) {
                    anim.runtimeAnimatorController = animator.runtimeAnimatorController;
                    // Destroying the source Animator makes the controller copy happen only once
                    // per object.
                    Destroy (animator);
                }
            }
            // Clears any pending spread trigger, so the spread plays only after FindCollider sets
            // it.
            if(anim != null)
                anim.ResetTrigger ("SpreadTrigger");
        }

        public override void FindCollider () {
            base.FindCollider ();
            if(anim != null)
                anim.SetTrigger ("SpreadTrigger");
        }
        
        public override void GetItem()
        {
            base.GetItem();
            // Role ids up to 3 play the boy hurt sound and higher ids play the girl one.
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
            // A one-time shield is used up on contact but, unlike the other obstacles, no
            // AttackAway follows; a lasting shield does nothing here.
            if (RoleController.Instance.isOneceShield) {
                RoleController.Instance.EndOneceShield();
            }
            else if(RoleController.Instance.isShield) {
            }
        }
    }
}
