/*
 * Spring monster that bounces in place once the player comes into find range. Init spawns an
 * attack effect from ParticlePool when none is assigned. FindCollider records the resting local
 * position and starts a coroutine that hops under simple gravity, rests for standTime and hops
 * again while bouncing stays set.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using DG.Tweening;

namespace SolbeTro
{
    /// <summary>
    /// 停留（开会）怪物类型
    /// </summary>
    public class StandMonsObs : SpringMonsObs
    {
        public float bounceGravity = 9.8f;
        public float jumpSpeed = 1f;
        public float standTime = 0.1f;
        
        private bool bouncing = false;
        private float bouncingDeltaY;

        private Vector3 oriPos;

        private bool isPuase;

        void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += new GameInfo.DataChangeHandle<bool>(PauseEvent);
        }

        void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= new GameInfo.DataChangeHandle<bool>(PauseEvent);
        }

        public override void Init()
        {
            base.Init();
            if (attackParticle == null)
            {
                Transform attackTransform = null;
                SpawnPool spawnPool = PoolManager.Pools["ParticlePool"];
                if (spawnPool != null)
                {
                    // The spawned effect is parented at the monster's local origin, so the base
                    // AttackCollider can play it.
                    attackTransform = spawnPool.Spawn("JN_Xiongmao_attack");
                }
                if (attackTransform != null)
                {
                    attackTransform.SetParent(transform, false);
                    attackTransform.localPosition = Vector3.zero;
                    attackParticle = attackTransform.GetComponent<ParticleSystem>();
                }
            }
        }

        public override void FindCollider()
        {
            base.FindCollider();
            if (!isActive)
            {
                return;
            }
            // The resting position is taken when the player is found and serves as the floor for
            // every hop.
            oriPos = transform.localPosition;
            bouncing = true;
            StartBounce();
        }

        private void StartBounce()
        {
            StopCoroutine("BounceIE");
            StartCoroutine("BounceIE");
        }

        private IEnumerator BounceIE()
        {
            float curSpeed = jumpSpeed;

            // The hop runs until the velocity reaches −jumpSpeed. With jumpSpeed 1 and gravity 9.8
            // that takes about 2 / 9.8 ≈ 0.2 s and rises about 1 / (2 × 9.8) ≈ 0.05 units.
            while (curSpeed > -jumpSpeed)
            {
                curSpeed -= bounceGravity * Time.deltaTime;
                transform.localPosition += new Vector3(0, curSpeed * Time.deltaTime, 0);

                // Clamping y keeps the hop from sinking below the resting height.
                transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Max(transform.localPosition.y, oriPos.y), transform.localPosition.z);
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(standTime);
            
            if (bouncing)
            {
                StartBounce();
            }
        }

        public override void SetAnimPauseState(bool pause)
        {
            isPuase = pause;
            if (pause)
            {
                transform.DOPause();
            }
            else
            {
                transform.DOPlay();
            }
        }

        private void PauseEvent(bool pause)
        {
            // Pause changes are ignored while attacking.
            if (isAttacking)
            {
                return;
            }
            isPuase = pause;
            if (pause)
            {
                transform.DOPause();
            }
            else
            {
                transform.DOPlay();
            }
        }
    }
}
