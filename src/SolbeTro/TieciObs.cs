/*
 * Obstacle that hurts the role on contact and can play a delayed legacy animation. Init takes over
 * the Animator on Model's first child, moving any Model controller onto it. It then clears Reset
 * and Expand and re-enables animTrrigerPoint. FindCollider fires Expand. Against a shielded role
 * the obstacle is knocked away instead of hurting.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class TieciObs : ObstacleBase
    {
        /// 铁刺动画机
        private Animator anim;

        public Animation obsAnim;
        public string obsAnimName;
        public float delayTime;
        public Transform animTrrigerPoint;

        public override void Init()
        {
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
            ResetTriggers();

            animTrrigerPoint.gameObject.SetActive(true);
        }

        public virtual void StartTieciAnim()
        {
            // Needs both an animation name and an Animation component; the play is scheduled by
            // name after delayTime seconds.
            if (obsAnimName != string.Empty && obsAnim != null)
            {
                Invoke("DelayPlayObsAnim", delayTime);
            }
        }

        public override void FindCollider()
        {
            base.FindCollider();
            if (anim != null)
            {
                anim.SetTrigger("Expand");
            }
        }

        private void DelayPlayObsAnim()
        {
            obsAnim.Play(obsAnimName);
        }

        public override void GetItem()
        {
            // An inactive obstacle neither plays a sound nor hurts, and base.GetItem is not called
            // here.
            if (!isActive)
                return;

            // Role ids up to 3 use the boy hurt sound and higher ids the girl one; for example, id
            // 4 plays G_BeHurt_Girl.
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

        /// 重置动画
        private void ResetTriggers()
        {
            if (anim != null)
            {
                anim.ResetTrigger("Reset");
                anim.ResetTrigger("Expand");
            }
        }

        public override void TouchPlayerShield()
        {
            if (!isActive)
                return;
            // The one-time shield is checked first and is ended after the obstacle is knocked
            // away; the lasting shield only knocks it away.
            if (RoleController.Instance.isOneceShield)
            {
                AttackAway();
                RoleController.Instance.EndOneceShield();
            }
            else if (RoleController.Instance.isShield)
            {
                AttackAway();
            }
        }
    }
}
