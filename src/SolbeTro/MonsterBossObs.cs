/*
 * Drives the boss of a boss stage. After Init it tracks the player along x at a fixed lead. A
 * coroutine loops random forward or back moves, each followed by one of two show poses. The boss
 * loses HP when it collides with a monster whose isActive is false. Init points every animator
 * state behaviour back to this boss, reads HP from level config and opens the UI bar. At zero HP
 * the boss despawns to the ItemsPool, adds the Boss score and notifies BossSpace. Pause changes
 * freeze the animator through SetSpeed.
 */
using UnityEngine;
using System.Collections;
using CustomET;
using PathologicalGames;
using System;

namespace SolbeTro
{
    /// <summary>
    /// 怪物BOSS
    /// </summary>
    public class MonsterBossObs : MonoBehaviour
    {
        /// <summary>
        /// 展示特效时播放的展示次数
        /// </summary>
        public int Show2AnimPlayTimes = 0;

        /// <summary>
        /// Lead the boss keeps ahead of the player; FixedUpdate reads only its x.
        /// </summary>
        private Vector3 posDelta = new Vector3(7f, 0, 0);

        /// <summary>
        /// FixedUpdate reads only x, multiplying it by the fixed step to get the Lerp fraction.
        /// </summary>
        private Vector3 followSpeed = new Vector3(6f, 0, 0);

        private MonsBossAnim monsBossAnimator;

        //Boss对应的状态机脚本
        private MonsBossAnimCallBack[] states;

        //BossCurHp
        private float curHp;

#region
        private int showIndex;
        private Vector3 curPos;

        private void FixedUpdate()
        {
            // The boss holds its spot while the player has stopped or is staying, and while the
            // game is paused.
            if (RoleController.Instance.isStopRun || MonoSingletonBase<GameInfo>.Instance.IsPause||RoleController.Instance.isStay) return;
            Vector3 rolePos = RoleController.Instance.transform.position + posDelta;

            curPos = transform.position;
            // Each physics step closes a fixed fraction of the gap. With a 0.02 s fixed step the
            // fraction is 6 × 0.02 = 0.12, so a 10-unit gap shrinks by 1.2.
            curPos.x = Mathf.Lerp(curPos.x, rolePos.x, followSpeed.x * Time.fixedDeltaTime);

            transform.position = curPos;
        }

        void OnEnable()
        {
            // Subscribed while enabled and removed in OnDisable, so a despawned boss stops
            // reacting to pause.
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Item")
            {
                MonsterObs obs = other.transform.FindComponentInParents<MonsterObs>();
                // Only a MonsterObs whose isActive is false counts as a hit. Setting isActive back
                // to true keeps the same monster from damaging the boss again through another
                // collider.
                if (obs != null && !obs.isActive)
                {
                    BeAttack();
                    obs.isActive = true;
                }
            }
        }

        /// <summary>
        /// 初始化BOSS
        /// </summary>
        public void Init()
        {
            gameObject.SetActive(true);
            transform.localScale = Vector3.one;

            // Must run before the state behaviours are fetched, because they come from the
            // animator this call returns.
            monsBossAnimator = GetComponent<MonsBossAnim>().Init();

            //获取BOSS状态机脚本
            states = monsBossAnimator.Anim.GetBehaviours<MonsBossAnimCallBack>();
            for (int i = 0; i < states.Length; i++)
            {
                // Gives every state behaviour a back reference so animation callbacks can reach
                // this boss.
                states[i].monsBoss = this;
            }

            // Starts the endless move-and-show loop.
            ChangeAnim();

            // In common fights HP is the first '|'-separated value of the level's Monster3 string;
            // any other fight type uses 1000.
            curHp = GlobalVarMgr.CurFightType == FightType.common ? MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Monster3.ToArray<float>('|')[0] : 1000;
            // For 1000 HP the third argument is (int)(1000 / 100 × 1.5) = 15.
            GameUIControl.Instance.ShowBossHp(true, (int)curHp, (int)(curHp / 100 * 1.5f));
            GameUIControl.Instance.SetBossHp((int)curHp);
        }

        /// <summary>
        /// 修改Boss动画状态
        /// </summary>
        private void ChangeAnim()
        {
            // Stopping first keeps only one loop running if Init is called again; both calls use
            // the string form, which lets StopCoroutine find the running loop.
            StopCoroutine("ChangeAnimIE");
            StartCoroutine("ChangeAnimIE");
        }

        private IEnumerator ChangeAnimIE()
        {
            float duration = UnityEngine.Random.Range(1f, 2f);
            // Integer Random.Range excludes the max, so moveType is 1 or 2 with equal odds.
            int moveType = UnityEngine.Random.Range(1, 3);
            if (moveType == 2)
            {
                MoveBack();
            }
            else
            {
                MoveForward();
            }
            yield return new WaitForSeconds(duration);
            // showIndex++ % 2 alternates the poses 0, 1, 0, 1.
            Show(showIndex++ % 2);
            
            duration = UnityEngine.Random.Range(2f, 3f);
            yield return new WaitForSeconds(duration);
            // The coroutine restarts itself through ChangeAnim instead of looping, so each cycle
            // draws fresh random timings.
            ChangeAnim();
        }
#region

        /// <summary>
        /// Boss 被攻击
        /// </summary>
        public void BeAttack()
        {
            monsBossAnimator.Behit();
            curHp -= MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurAtk;
            AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_Boss_BeHurt);
            if (curHp <= 0)
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_Boss_Die);
                // Death is handled before the bar update below, so the bar is last set to the
                // final HP, which may be below zero.
                BossDie();
            }
            GameUIControl.Instance.SetBossHp((int)curHp);
        }

        private void BossDie()
        { 
            GameUIControl.Instance.ShowBossHp(false, 0, 0);
            SpawnPool pool = PoolManager.Pools["ItemsPool"];
            if (pool != null)
            {
                // The boss goes back to the ItemsPool instead of being destroyed; Init reactivates
                // it.
                pool.Despawn(transform);
            }
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBossCounts++;
            // The Boss enum value 5 serves as the config id, and the same score goes to both the
            // running score and the kill score.
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += Singleton<ObstacleModel>.Instance.GetObsScore((int)ObstacleModel.MonsterType.Boss);
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.KillMonsScore += Singleton<ObstacleModel>.Instance.GetObsScore((int)ObstacleModel.MonsterType.Boss);
            
            //执行boss特殊场景关闭计时器
            SpecialSpaceBase<BossSpace>.Instance.BossBeKilled();
        }


        /// <summary>
        /// 移动向前
        /// </summary>
        public void MoveForward()
        {
            monsBossAnimator.MoveForward();
        }

        /// <summary>
        /// 移动向后
        /// </summary>
        public void MoveBack()
        {
            monsBossAnimator.MoveBack();
        }
#endregion

#region
        /// <summary>
        /// boss展示动作  捂脸还是双手叉腰
        /// </summary>
        /// <param name="type"></param>
        public void Show(int type)
        {
            monsBossAnimator.Show(type);
        }
#endregion

        private void PauseEvent(bool isPause)
        {
            // Speed 0 freezes the boss animation during pause and 1 resumes it.
            monsBossAnimator.SetSpeed(isPause?0:1);
        }

        #endregion
    }
}
