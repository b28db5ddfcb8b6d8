/*
 * Obstacle that plays Parry when its collider is found and hurts the role when collected. Init
 * takes the Animator from Model's first child the same way the other obstacles do, then clears
 * Idle and Parry. GetItem always calls the base handling, then plays a hurt sound chosen by role
 * id and applies the hurt.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
	public class ZhuziObs : ObstacleBase 
	{
        private Animator anim;

        public override void Init()
        {
            // An inactive obstacle skips all setup, including base.Init.
            if (!isActive)
                return;

            base.Init();
            Transform ModelTrs = transform.FindChildByName("Model");
            if (ModelTrs != null)
            {
                anim = ModelTrs.GetChild(0).GetComponent<Animator>();
                Animator modelAnim;
                if ((modelAnim = ModelTrs.GetComponent<Animator>()) != null)
                {
                    anim.runtimeAnimatorController = modelAnim.runtimeAnimatorController;
                    Destroy(modelAnim);
                }
            }
            if (anim != null)
            {
                anim.ResetTrigger("Idle");
                anim.ResetTrigger("Parry");
            }
        }

        public override void FindCollider()
        {
            base.FindCollider();
            if (anim != null)
            {
                anim.SetTrigger("Parry");
            }
        }

        public override void GetItem()
        {
            base.GetItem();

            // Role ids up to 3 play the boy hurt sound, and any higher id plays the girl one.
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

        public override void TouchPlayerShield()
        {
            if (!isActive)
                return;
            // A one-time shield is simply ended without knocking the obstacle away; only the
            // lasting shield calls AttackAway.
            if (RoleController.Instance.isOneceShield)
            {
                RoleController.Instance.EndOneceShield();
            }
            else if (RoleController.Instance.isShield)
            {
                AttackAway();
            }
        }
    }
}
