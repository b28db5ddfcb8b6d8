/*
 * Spring pad that launches the role. Init prepares the pad's Animator. GetItem does nothing while
 * the role is flying. Otherwise it fires the "Spring" trigger, turns on a middle magnet for
 * useTime and calls GoToTarget toward targetPosition with curveValue, useTime and SpringDir. It
 * then plays the particle and the jump sound.
 */
using UnityEngine;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 弹簧道具
    /// </summary>
    public class SpringProp : PropsBase
    {
        Animator anim;
        public Transform targetPosition;
        public RoleController.SpringType SpringDir;
        public float curveValue = 0.1f;
        public float useTime = 1;

        public override void Init()
        {
            base.Init();

            //与角色的ModelAnimation混合使用
            Transform modelTran = transform.FindChildByName("Model");
            if (modelTran != null)
            {
                anim = modelTran.GetChild(0).GetComponent<Animator>();
                Animator bigAnim = null;
                // If the "Model" object has its own Animator, that Animator's controller is given
                // to the first child's Animator and the outer one is destroyed. One Animator then
                // drives the model.
                if ((bigAnim = modelTran.GetComponent<Animator>()) != null)
                {
                    anim.runtimeAnimatorController = bigAnim.runtimeAnimatorController;
                    Destroy(bigAnim);
                }

            }
            if (anim != null)
            {
                // Clears any Spring trigger left from an earlier use, so a re-spawned pad does not
                // fire straight away.
                anim.ResetTrigger("Spring");
            }
        }

        public override void GetItem()
        {
            if (RoleController.Instance.isFly)
            {
                return;
            }
            if (anim != null)
            {
                anim.SetTrigger("Spring");
            }
            RoleController.Instance.Magnet(useTime, MagnetCheck.MagnetColliderType.Middle, false);
            RoleController.Instance.GoToTarget(targetPosition.position, curveValue, useTime, SpringDir);
            ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
            if (ps != null)
            {
                ps.Play();
            }
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_HightJump);
        }
    }
}
