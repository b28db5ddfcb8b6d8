/*
 * A fire obstacle whose particle effect is fetched from RunscenePSMgr the first time it is found.
 * The effect is played on each find, stopped on each Init, and stopped again when a shield knocks
 * the obstacle away. Contact hurts the current role, with the hurt sound chosen by role id.
 */
using UnityEngine;

namespace SolbeTro {
    public class FireObs : ObstacleBase {

        [SerializeField]
        private Transform firePsPrefab;
        private ParticleSystem firePs;

        public override void Init() {
            base.Init();
            // On the first Init this is still null, because the effect is fetched only in
            // FindCollider.
            if (firePs != null)
                firePs.Stop();
        }

        public override void FindCollider() {
            base.FindCollider();
            // The effect is fetched once by the prefab's name and then cached; with no prefab
            // assigned, no effect plays.
            if (firePs == null && firePsPrefab != null) {
                firePs = RunscenePSMgr.Instance.GetPSTran(firePsPrefab.name);
            }
            if (firePs != null) {
                firePs.Play();
            }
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
            // Both kinds of shield stop the fire before AttackAway, and only the one-time shield
            // is used up.
            if (RoleController.Instance.isOneceShield) {
                if (firePs != null)
                    firePs.Stop();
                AttackAway();
                RoleController.Instance.EndOneceShield();                
            }
            else if(RoleController.Instance.isShield) {
                if (firePs != null)
                    firePs.Stop();
                AttackAway();
            }
        }
    }
}
