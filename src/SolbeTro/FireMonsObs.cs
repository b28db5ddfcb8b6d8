/*
 * A monster that spawns a pooled bullet above itself when its attack collider fires. If CanMove is
 * set, it also plays its move animation on init and slides left once found. Init attaches a pooled
 * attack particle only once. The game pause event, the boss-killed event and SetAnimPauseState all
 * pause and resume the slide tween, but the event-driven pause is skipped while an attack is
 * running.
 */
using CustomET;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro {
    public class FireMonsObs : SpringMonsObs {

        /// <summary>
        /// When false, neither the move animation nor the slide tween is started.
        /// </summary>
        [SerializeField]
        private bool CanMove;
        
        private void OnEnable () {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
            SpecialSpaceBase<BossSpace>.Instance.BossBeKilledEvent += PauseEvent;
        }

        private void OnDisable () {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
            SpecialSpaceBase<BossSpace>.Instance.BossBeKilledEvent -= PauseEvent;
        }

        public override void Init () {
            base.Init ();
            if (CanMove) {
                monsterAnimator.Move ();
            }
            if (attackParticle == null) {
                Transform ps = null;
                SpawnPool _ParticlePool = PoolManager.Pools["ParticlePool"];
                if(_ParticlePool != null)
                    ps = _ParticlePool.Spawn ("JN_Beijixiong_attack");
                if (ps != null) {
                    ps.SetParent (transform, false);
                    ps.localPosition = Vector3.zero;
                    attackParticle = ps.GetComponent<ParticleSystem> ();
                }
            }
            
        }

        public override void FindCollider () {
            base.FindCollider ();
            if (!isActive) {
                return;
            }
            if (CanMove) {
                transform.DOKill (false);
                // Moves 90 local units left over 65 seconds at constant speed, after earlier
                // tweens are killed so they do not stack.
                transform.DOBlendableLocalMoveBy(new Vector3(-90,0,0), 65).SetEase(Ease.Linear);
            }
        }

        public override void SetAnimPauseState (bool pause) {
            if (pause) {
                transform.DOPause ();
            }
            else {
                transform.DOPlay ();
            }
        }

        public override void AttackCollider () {
            if (!isActive) {
                return;
            }
            base.AttackCollider ();
            Transform tran = null;
            // If the pool is null or the spawn returns nothing, no bullet appears, even though
            // base.AttackCollider has already run.
            if (pool != null) {
                tran = pool.Spawn ("Monster_bullet");
            }
            if (tran != null) {
                // The bullet starts 0.7 units above the monster's position.
                tran.position = transform.position + new Vector3 (0, 0.7f, 0);
                MonsterBullet bullet = tran.GetComponent<MonsterBullet> ();
                if (bullet != null) {
                    // The flag is set before Init runs on the bullet.
                    bullet.isSingleBullet = false;
                    bullet.Init ();
                }
                // The attack sound plays only for this monster type and only when a bullet was
                // spawned.
                if (monsterType == MonsterType.BeijiXiong)
                {
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_BJX_Act);
                }
            }

        }
        
        private void PauseEvent (bool isPause)
        {
            // While an attack is running, the pause event is ignored and the attack's own pause
            // state is left in place.
            if (isAttacking)
            {
                return;
            }
            if (isPause) {
                transform.DOPause ();
            }
            else {
                transform.DOPlay ();
            }
        }
    }
}
