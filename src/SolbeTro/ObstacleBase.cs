/*
 * Defines a base obstacle that takes its damage from the obstacle model, reacts to the player's
 * shield and leaves play through the "ItemsPool" pool. Init re-enables the object and its children
 * and then reloads the data. TouchPlayerShield calls BeKill while a shield is up. AttackAway
 * flings the object away spinning and ends in Recycle, which despawns it. BeKill, BeTread,
 * FindCollider and AttackCollider do nothing here, so subclasses supply that behaviour.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

namespace SolbeTro
{
    public class ObstacleBase : ItemBase
    {
        public int hurt;
        public int addMp;
        public bool isCanTread;
        [HideInInspector]
        public bool isTreadMons;
        public bool canHurtRole = true;
        public bool isActive = true;
        public virtual void FindCollider()
        {

        }

        public virtual void AttackCollider()
        {

        }

        public virtual void SetData()
        {
            // A propertyId of zero has no model entry, so hurt keeps whatever value was already
            // set on the object.
            if (propertyId == 0)
            {
                return;
            }
            hurt = Singleton<ObstacleModel>.Instance.GetObsAtk(propertyId);
        }

        public override void Init()
        {
            base.Init();
            // Resetting isActive and re-enabling every child brings back a pooled obstacle whose
            // parts were hidden earlier, before SetData runs.
            isActive = true;
            for (int i = 0; i < this.transform.childCount; ++i)
            {
                this.transform.GetChild(i).gameObject.SetActive(true);
            }
            SetData();
        }


        public virtual void TouchPlayerShield()
        {
            if(!isActive || !canHurtRole)
            {
                return;
            }          
            // The one-time shield is checked first: it breaks the obstacle and is then used up. A
            // lasting shield breaks the obstacle and stays up. With neither shield, touching does
            // nothing here.
            if (RoleController.Instance.isOneceShield)
            {
                BeKill();
                RoleController.Instance.EndOneceShield();
                return;
            }
            if (RoleController.Instance.isShield)
            {
                BeKill();
                return;
            }
        }

        /// <summary>
        /// 被杀了
        /// </summary>
        public virtual KillType BeKill()
        {
            return KillType.None;
        }

        /// <summary>
        /// 被野兽 Boss 舞蹈踩
        /// </summary>
        public virtual void BeTread()
        {

        }

        /// <summary>
        /// 最终攻击
        /// </summary>
        public virtual void FinalHit()
        {
            if (this.gameObject.activeInHierarchy)
            {
                // The pool is looked up by name only once and then cached. Despawn runs only while
                // this transform is spawned, so a second call does nothing.
                if (pool == null)
                {
                    pool = PoolManager.Pools["ItemsPool"];
                }
                if (pool.IsSpawned(this.transform))
                {
                    pool.Despawn(this.transform);
                }
            }
        }

        public override void GetItem()
        {
        }

        // 被碰到攻击逻辑
        public void AttackAway()
        {
            float preWaitTime = 0.1f;
            float moveTime = 2f;
            // Old tweens are killed first so that the fling does not blend with earlier motion.
            // Both tweens start after 0.1 s. The spin turns 360 degrees every 0.3 s and never
            // stops. The move goes 12 units right and 4 to 10 units up over 2 s, then calls
            // Recycle.
            this.transform.DOKill();
            this.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 360), 0.3f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear).SetDelay(preWaitTime);
            this.transform.DOBlendableLocalMoveBy(new Vector3(12f, 4f + 6f * Random.value, 0f), moveTime).SetDelay(preWaitTime).OnComplete(Recycle);
        }
        public void Recycle()
        {
            // Killing the endless spin here stops it from carrying over when the pooled object is
            // spawned again.
            this.transform.DOKill();
            if (this.gameObject.activeInHierarchy)
            {
                if (pool == null)
                {
                    pool = PoolManager.Pools["ItemsPool"];
                }
                if (pool.IsSpawned(this.transform))
                {
                    pool.Despawn(this.transform);
                }
            }
        }
    }
}
