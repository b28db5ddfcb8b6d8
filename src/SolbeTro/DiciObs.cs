/*
 * A spike obstacle whose child spike rises from below when found, hurts the role on contact, and
 * drops back down when a shield knocks it away. Init finds the child once and resets it to the
 * lowered position, so a reused object starts hidden. FindCollider then tweens the spike up to the
 * local origin.
 */
using CustomET;
using DG.Tweening;
using UnityEngine;

namespace SolbeTro {
    public class DiciObs : ObstacleBase {

        private Transform ciTran;
        /// <summary>
        /// The lowered position, 0.27 units below the raised position at the local origin.
        /// </summary>
        private Vector3 origPos = new Vector3(0, -0.27f, 0);
        private Vector3 targPos = Vector3.zero;

        public override void Init () {
            base.Init ();
            if (ciTran == null) {
                ciTran = transform.FindChildByName ("DJ_DiCi2");
            }
            ciTran.localPosition = origPos;
        }

        public override void FindCollider () {
            base.FindCollider ();
            // OutBack overshoots a little before settling, over 0.3 s.
            ciTran.DOLocalMove (targPos, 0.3f).SetEase (Ease.OutBack);
        }

        public override void GetItem()
        {
            if (!isActive)
            {
                return;
            }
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
            // The spike snaps back down before AttackAway; a one-time shield is then used up,
            // while a lasting one stays on.
            if (RoleController.Instance.isOneceShield) {
                ciTran.localPosition = origPos;
                AttackAway();
                RoleController.Instance.EndOneceShield();                
            }
            else if(RoleController.Instance.isShield) {
                ciTran.localPosition = origPos;
                AttackAway();
            }
        }
    }
}
