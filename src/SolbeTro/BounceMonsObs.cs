/*
 * A monster that, once found, slides left on a tween while a coroutine makes it hop again and
 * again above its starting height. FindCollider records the start position and starts both the
 * 65-second slide and the bounce loop. When the slide completes, it stops the bouncing and puts
 * the object back where it started. The pause state in isPuase is set by the game pause event, the
 * boss-killed event and SetAnimPauseState, and the coroutine waits while it is true.
 */
using System.Collections;
using CustomET;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro {
    public class BounceMonsObs : SpringMonsObs {
        private bool bouncing;
        private bool isPuase;
        private float bouncingDeltaY;
        private Vector3 oriPos;

        public float bounceGravity = 9.8f;
        public float jumpSpeed = 2f;
        [HideInInspector] public float standTime = 0.1f;

        /// <summary>
        /// Subscribing on enable and unsubscribing on disable keeps a pooled, reused object at one
        /// handler per event.
        /// </summary>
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
            monsterAnimator.Move ();
            if (attackParticle == null) {
                Transform ps = null;
                // The particle is spawned only once per object; later calls to Init reuse the one
                // already attached.
                SpawnPool _ParticlePool = PoolManager.Pools["ParticlePool"];
                if(_ParticlePool != null)
                    ps = _ParticlePool.Spawn ("JN_Xiongmao_attack");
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
            // Saved before the tween moves the object, this is both the floor the bounce clamps to
            // and the spot the object returns to when the slide ends.
            oriPos = transform.localPosition;
            transform.DOKill (false);
            // Moves 90 local units left over 65 seconds at constant speed.
            transform.DOBlendableLocalMoveBy(new Vector3(-90,0,0), 65).SetEase(Ease.Linear).OnComplete (() => {
                bouncing = false;
                StopCoroutine ("BounceIE");
                transform.localPosition = oriPos;
            });
            bouncing = true;
            StartBounce();
        }
        
        void StartBounce () {
            // Stopping the coroutine first keeps a restart from leaving two bounce loops running.
            StopCoroutine ("BounceIE");
            StartCoroutine ("BounceIE");
        }

        IEnumerator BounceIE () {
            float curSpeed = jumpSpeed;
            // In one hop, speed falls from jumpSpeed to -jumpSpeed at bounceGravity per second;
            // with the defaults 2 and 9.8, a hop lasts about 4 / 9.8 ≈ 0.41 s.
            while (curSpeed > -jumpSpeed) {
                curSpeed -= bounceGravity * Time.deltaTime;
                transform.localPosition += new Vector3 (0, curSpeed * Time.deltaTime, 0);
                // Clamps y so the object never sinks below the recorded start height.
                transform.localPosition = new Vector3 (transform.localPosition.x, Mathf.Max (transform.localPosition.y, oriPos.y), transform.localPosition.z);
                yield return new WaitForEndOfFrame ();
                while (isPuase) {
                    yield return new WaitForEndOfFrame ();
                }
            }
            // After each hop it rests for standTime, then hops again only if bouncing is still
            // set.
            yield return new WaitForSeconds (standTime);
            if(bouncing)
                StartBounce ();
        }

        public override void SetAnimPauseState (bool pause) {
            isPuase = pause;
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
        }
        
        private void PauseEvent (bool pause)
        {
            // While an attack is running, the pause event is ignored and the attack's own pause
            // state is left in place.
            if (isAttacking)
            {
                return;
            }
            isPuase = pause;
            if (pause) {
                transform.DOPause ();
            }
            else {
                transform.DOPlay ();
            }
        }
    }
}
