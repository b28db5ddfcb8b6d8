/*
 * Moves a BoxCollider out from the role to kill whatever it touches. KillHelperTrriger sizes it,
 * snaps it to the role, then either tweens it forward by killDistance or widens it. On completion
 * Reset shrinks it, reparents it and turns KillHelperState off so hits are ignored. Monsters are
 * killed and counted, and other obstacles get FinalHit. PersistentKillTrriger has no completion,
 * so it stays active until Reset is called.
 */
using UnityEngine;
using CustomET;
using DG.Tweening;

namespace SolbeTro
{
    public class KillHelperCheck : MonoBehaviour
    {
        public static KillHelperCheck Instance;

        private Transform roleTran;
        private BoxCollider col;

        /// <summary>
        /// Marks kills as helper-killed and lets them count toward the perfect tally.
        /// </summary>
        private bool isPerfect = false;

        void Awake()
        {
            Instance = this;
            col = GetComponent<BoxCollider>();
        }

        [HideInInspector]
        public bool KillHelperState = false;

        public void KillHelperTrriger(float killDuration = 0.2f, float killDistance = 4f, Vector3 colliderSize = default(Vector3), bool followRole = false, bool diffused = false,
            bool isPerfectKill = true)
        {
            roleTran = RoleController.Instance.transform;
            KillHelperState = true;
            isPerfect = isPerfectKill;
            // Stops any earlier sweep so its OnComplete cannot call Reset in the middle of this
            // one.
            DOTween.Kill("KillHelperColTween");
            // A zero vector means no size was given, so the default 0.3 × 1.5 × 1.5 box is used.
            if (colliderSize == default(Vector3))
            {
                //为高背猪的问题，x多加0.2作为穿透时的消失空间 y 调小 ->调大
                col.size = new Vector3(0.3f, 1.5f, 1.5f);
            }
            else
            {
                col.size = colliderSize;
            }
            // Parenting and zeroing snaps the box to the role. Detaching afterwards keeps that
            // world position, so the sweep ignores role movement.
            transform.SetParent(roleTran);
            transform.localPosition = Vector3.zero;
            if (!followRole)
            {
                transform.SetParent(null);
            }

            if (!diffused)
            {
                // The target X is fixed when the call is made. With the role at x = 10 and
                // distance 5, the box tweens to x = 15.
                transform.DOMoveX(roleTran.position.x + killDistance, killDuration).OnComplete(() =>
                {
                    Reset();
                }).SetId("KillHelperColTween");
            }
            else
            {
                // Grows the X size to twice the distance around the box's centre. Distance 5 gives
                // a 10-unit width reaching both ways.
                DOTween.To(() => col.size, (size) => { col.size = size; }, new Vector3(killDistance * 2, col.size.y, col.size.z),
                    killDuration).OnComplete(() =>
                    {
                        Reset();
                    }).SetId("KillHelperColTween");
            }
        }

        public void PersistentKillTrriger(float killDistance = 1.5f, Vector3 colliderSize = default(Vector3), bool isPerfectKill = true)
        {
            roleTran = RoleController.Instance.transform;
            KillHelperState = true;
            isPerfect = isPerfectKill;
            if (colliderSize == default(Vector3))
            {
                col.size = new Vector3(0.3f, 1.5f, 1.5f);
            }
            else
            {
                col.size = colliderSize;
            }
            transform.SetParent(roleTran);
            transform.localPosition = Vector3.zero;

            // Stops earlier moves on this transform before starting the new 0.2 s move.
            DOTween.Kill(transform);
            transform.DOMoveX(roleTran.position.x + killDistance, 0.2f);
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Item") && KillHelperState)
            {
                ObstacleBase item = null;
                if ((item = col.transform.FindComponentInParents<ObstacleBase>()) != null)
                {
                    MonsterObs monster = null;
                    if ((monster = col.transform.FindComponentInParents<MonsterObs>()) != null)
                    {
                        if (isPerfect)
                        {
                            monster.isHelperKilled = true;
                        }
                        monster.BeKill();
                        MonsterBeAttack(monster);
                    }
                    // 如果是障碍物则直接销毁
                    else
                    {
                        item.FinalHit();
                    }
                }
            }
        }

        void MonsterBeAttack(MonsterObs monster)
        {
            MonsterCheck.Instance.RemoveMonsterFromList(monster);
            // The check is <=, so the count can reach max + 1. With max 3 it increments at 0, 1, 2
            // and 3 and ends at 4.
            if (isPerfect && MonsterCheck.Instance.prefectTime <= MonsterCheck.Instance.maxPrefectTime)
            {
                MonsterCheck.Instance.prefectTime++;
                GameInfo.Instance.MissionCheck.PerfectDefeatCounts++;
            }
            //添加击杀解锁皮肤计数值
            monster.SuccessKillAddValue();
        }

        /// <summary>
        /// Also the sweep's OnComplete. It shrinks the box to 0.1, returns it to the role and kills
        /// any remaining sweep.
        /// </summary>
        public void Reset()
        {
            KillHelperState = false;
            col.size = new Vector3(0.1f, 0.1f, 0.1f);

            transform.SetParent(RoleController.Instance.transform);
            transform.localPosition = Vector3.zero;

            DOTween.Kill("KillHelperColTween");
        }
    }
}
