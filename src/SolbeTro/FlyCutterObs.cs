/*
 * A thrown cutter that Launch sets going: it plays the particle, spins the child blade, and slides
 * the object 50 world units left over 9 s. When the slide ends, the cutter despawns itself to
 * ItemsPool. Contact hurts the role, shields knock it away through AttackAway, and BeKill stops
 * the particle and knocks it away too. Only the slide tween follows the game pause event.
 */
using CustomET;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro {
    public class FlyCutterObs : ObstacleBase {

        public Transform cutterTran;
        public ParticleSystem parti;

        public override void Init() {
            base.Init();
        }
        
        public override void GetItem()
        {
            if (!isActive)
            {
                return;
            }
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
            // A one-time shield is used up after knocking the cutter away, while a lasting shield
            // stays on.
            if (RoleController.Instance.isOneceShield) {
                AttackAway();
                RoleController.Instance.EndOneceShield();                
            }
            else if(RoleController.Instance.isShield) {
                AttackAway();
            }
        }

        /// <summary>
        /// Nothing in this class starts the motion except Launch. It kills existing tweens first,
        /// so relaunching a reused object does not stack tweens.
        /// </summary>
        public void Launch () {
            parti.Play ();
            transform.DOKill (false);
            cutterTran.DOKill (false);
            // Makes one turn every 0.2 s and loops until RecycleCutter kills the tween.
            cutterTran.DOBlendableLocalRotateBy(new Vector3(0, 0, 360), 0.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
            transform.DOBlendableMoveBy(new Vector3(-50, 0, 0), 9).SetEase(Ease.Linear).OnComplete (RecycleCutter);
        }
        
        void RecycleCutter () {
            if (pool == null) {
                pool = PoolManager.Pools["ItemsPool"];
            }
            // The object is despawned only while active in the hierarchy, but both tweens are
            // killed either way.
            if (gameObject.activeInHierarchy) {
                pool.Despawn(transform);
            }
            cutterTran.DOKill(false);
            transform.DOKill(false);
        }
        
        /// <summary>
        /// Returns KillType.None after stopping the particle and calling AttackAway.
        /// </summary>
        public override KillType BeKill () {
            parti.Stop ();
            AttackAway ();
            return KillType.None;
        }

        private void OnEnable () {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }
        
        private void OnDisable () {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        private void PauseEvent (bool isPause) {
            // Only the slide tween on this transform is paused, while the blade's spin continues.
            if (isPause) {
                transform.DOPause ();
            }
            else {
                transform.DOPlay ();
            }
        }
    }
}
