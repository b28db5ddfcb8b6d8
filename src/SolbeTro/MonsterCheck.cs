/*
 * Keeps the monsters currently inside the kill zones and resolves them when the player attacks or
 * treads. Trigger components add and remove entries, AttackMonster damages every listed monster
 * and kills those whose HP runs out, and TreadMonster kills only tread monsters. DealMonster
 * scores each kill and counts a streak of perfect kills, and ResetNormalKillColCheck reshapes the
 * normal kill box with tweens that pause with the game.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomET;
using DG.Tweening;

namespace SolbeTro
{
    public class MonsterCheck : MonoBehaviour
    {
        public static MonsterCheck Instance = null;

        /// <summary>
        /// Streak of perfect kills; a hit that leaves a monster alive, or a normal kill outside the
        /// boss space, sets it back to zero.
        /// </summary>
        public int prefectTime = 0;

        public int maxPrefectTime = 1000;

        public List<MonsterObs> monsterList = new List<MonsterObs>();

        void Awake()
        {
            Instance = this;
        }

        private void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PuaseEvent;
        }

        private void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PuaseEvent;
        }

        /// <summary>
        /// Pauses or resumes the collider tweens tagged SetNormalCol by ResetNormalKillColCheck.
        /// </summary>
        private void PuaseEvent(bool ispuase)
        {
            if (ispuase)
            {
                DOTween.Pause("SetNormalCol");
            }
            else
            {
                DOTween.Play("SetNormalCol");
            }

        }

        /// <summary>
        /// A zero vector for either argument selects the default below. The y and z parts apply at
        /// once, while x starts at zero and tweens to its target over 0.1 seconds; with the
        /// defaults the centre goes from x 0 to 0.65 and the width from 0 to 1.9. The kill list is
        /// cleared as well.
        /// </summary>
        public void ResetNormalKillColCheck(Vector3 center = new Vector3(), Vector3 size = new Vector3())
        {
            if (center == new Vector3())
            {
                center = new Vector3(0.65f, -0.77f, 0f);
            }
            if (size == new Vector3())
            {
                size = new Vector3(1.9f, 1.516f, 0.4f);
            }

            BoxCollider col = transform.FindChildByName("NormakKill").GetComponent<BoxCollider>();
            col.center = new Vector3(0, center.y, center.z);
            col.size = new Vector3(0, size.y, size.z);


            monsterList.Clear();

            float centerx = col.center.x;
            float sizex = col.size.x;

            DOTween.To(() =>
            {
                return centerx;
            }, x =>
            {
                centerx = x;
            }, center.x, 0.1f).OnUpdate(() =>
            {
                col.center = new Vector3(centerx, center.y, center.z);
            }).SetId("SetNormalCol");

            DOTween.To(() =>
            {
                return sizex;
            }, x =>
            {
                sizex = x;
            }, size.x, 0.1f).OnUpdate(() =>
            {
                col.size = new Vector3(sizex, size.y, size.z);
            }).SetId("SetNormalCol");
        }

        public void AddMonsterToKill(MonsterObs monster)
        {
            if (!monsterList.Contains(monster))
            {
                monsterList.Add(monster);
            }
        }


        public void RemoveMonsterFromList(MonsterObs monster)
        {
            if (monsterList.Contains(monster))
            {
                monsterList.Remove(monster);
            }
        }

        public void AttackMonster()
        {
            // Loops backwards because a kill calls RemoveMonsterFromList and shrinks the list
            // under the index; survivors are dropped by the Clear after the loop.
            for (int i = monsterList.Count - 1; i >= 0; i--)
            {
                CheckHp(monsterList[i]);
            }
            monsterList.Clear();
        }
        public void TreadMonster()
        {
            for (int i = monsterList.Count - 1; i >= 0; i--)
            {
                if (monsterList[i].isTreadMons)
                {
                    DealMonster(monsterList[i]);
                }
            }
        }

        void CheckHp(MonsterObs monster)
        {
            // Each attack removes CurAtk from HP; with IsPegtopKill set the monster dies whatever
            // HP remains.
            monster.MonsHP -= GameInfo.Instance.RoleInfo.CurAtk;
            if (monster.MonsHP > 0 && !GameInfo.Instance.RoleInfo.IsPegtopKill)
            {
                monster.BeAttack();
                prefectTime = 0;
                return;
            }
            else
            {
                DealMonster(monster);
            }
        }

        void DealMonster(MonsterObs monster)
        {
            RemoveMonsterFromList(monster);
            switch (monster.BeKill())
            {
                case KillType.Prefect:
                    if (!monster.isTreadMons)
                    {
                        CameraFollow.instace.Shake(0.06f);
                    }
                    // The check uses <=, so the streak can reach maxPrefectTime + 1, for example
                    // 1001 with the default limit, before it stops counting.
                    if (prefectTime <= maxPrefectTime && !MonoSingletonBase<GameInfo>.Instance.isBossSpace)
                    {
                        prefectTime += 1;
                        MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatCounts++;
                    }
                    monster.SuccessKillAddValue();

                    break;
                case KillType.Normal:
                    if (!MonoSingletonBase<GameInfo>.Instance.isBossSpace)
                    {
                        prefectTime = 0;
                    }
                    monster.SuccessKillAddValue();

                    break;
                case KillType.None:
                    break;
                default:
                    break;
            }
        }

    }
}
