/*
 * A boss-fight special space built on SpecialSpaceBase. EnterSpace and IEEnter set the boss flags,
 * park the run speed, spawn a pooled boss at local x 7 and start a timed boss UI. The visit ends
 * either through BossBeKilled, which waits in CheckRolePos until the role passes the boss, or
 * through SpaceTimeOut. Both paths share exitLock, so only the first one leads to ExitSpace, whose
 * IEExitEffect despawns the boss, hands out drops and restores the saved speed.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using System;
using SolbeTro;

namespace SolbeTro
{
    public class BossSpace : SpecialSpaceBase<BossSpace>
    {
        public delegate void DataChangeHandle<T>(T curNum);
        /// <summary>
        /// Raised with true once per boss kill, right after the drop and reward-time flags are set.
        /// </summary>
        public event DataChangeHandle<bool> BossBeKilledEvent;
        /// <summary>
        /// Invoked, if it is set, near the end of IEExitEffect after the role is back on the main
        /// track.
        /// </summary>
        public Action ExitSpaceGetDropItemsAction;

        #region 公有方法

        public override bool EnterSpace()
        {
            // Nothing here runs when the base refuses entry because the role is dead or flying;
            // the caller gets false.
            if (base.EnterSpace())
            {
                MonoSingletonBase<GameInfo>.Instance.isBossSpace = true;
                CameraFollow.instace.cameraPosOffset = new Vector3(0.5f, 0, 0);
                PartnerController.Instance.HidePartner();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_Boss_Come);

                return true;
            }
            return false;
        }

        public override void ExitSpace()
        {
            // Undoes the invincible flight effect that IEEnter starts when Playing_unbeatable is
            // enabled.
            if (MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Playing_unbeatable))
            {
                RoleCtrl.rolePartical.FlyParticle(false);
                KillHelperCheck.Instance.Reset();
            }
            GameUIControl.Instance.ShowBossHp(false, 0, 0);
            MonoSingletonBase<GameInfo>.Instance.isBossSpaceRewardTime = false;
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = 0f;
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear = true;
            CameraFollow.instace.cameraPosOffset = new Vector3(0, 0, 0);
            GameUIControl.Instance.ShowBossUI(false, 0, 0);
            
            base.ExitSpace();
        }
        #endregion

        #region 协程部分

        protected override IEnumerator IEEnter()
        {
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear = true;
            AudioManger.Instance.StopMusic();

            originalRolePos = RoleCtrl.transform.position;
            RoleCtrl.transform.localPosition = new Vector3(0.13f, 0.2f, 0);
            CameraFollow.instace.FocusOnPlayer(RoleCtrl.transform.position);
            SectionMgr sm = SectionMgr.Instance;
            sm.InitSpecialSpaceSectionList(sm.BossSpaceID, sm.BossStartPos, sm.BossColDis);

            // Saves the main-track speed so IEExitEffect can restore it; the role stands still
            // during the 0.6 s of base entry.
            MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed = MonoSingletonBase<GameInfo>.Instance.curRunSpeed;
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = 0f;
            RoleCtrl.animatorManager.Idle();

            yield return base.IEEnter();

            AudioManger.Instance.PlayMusic(AudioManger.MusicName.BG_Game_Boss);
            RoleCtrl.SetActorSkin(true);
            RoleCtrl.MonsterSpaceBorn();
            MonsterBossBorn();
            // SpaceTimeOut goes to the boss UI as its callback; nothing else in this class calls
            // it.
            GameUIControl.Instance.ShowBossUI(true, SpaceTime, 0.8f, SpaceTimeOut,true);

            yield return new WaitForSeconds(0.8f);
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear = false;
            RoleCtrl.isStopRun = false;
            // Resumes at 80% of the saved speed; for example, 10 becomes 8.
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed*0.8f;
            RoleCtrl.StartRun();
            RoleCtrl.animatorManager.SetSpeed(1.2f);
            if (MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Playing_unbeatable))
            {
                RoleCtrl.rolePartical.FlyParticle(true);
                // With Playing_unbeatable on, the role gets a persistent kill trigger for the
                // fight; ExitSpace and BossBeKilled reset it.
                KillHelperCheck.Instance.PersistentKillTrriger(1.5f, default(Vector3),true);
            }
        }

        protected override IEnumerator IEExitEffect()
        {
            // Despawns the boss first; the IsSpawned check makes this do nothing when BossBeKilled
            // has already despawned it.
            RecycleBoss();

            yield return base.IEExitEffect();
            
            RoleCtrl.ExitSpecialSpace();
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear = false;
            if (ExitSpaceGetDropItemsAction != null)
            {
                ExitSpaceGetDropItemsAction();
            }
            PartnerController.Instance.ReshowPartner();
            // Restores the speed saved in IEEnter, replacing the zero set in ExitSpace.
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed;
            MonoSingletonBase<GameInfo>.Instance.isBossSpace = false;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Set by MonsterBossBorn; its position is still read after RecycleBoss runs.
        /// </summary>
        private Transform boss ;
        void MonsterBossBorn()
        {
            // Takes the boss from ItemsPool, initialises it, and places it 7 units along local x
            // under this space.
            boss = PathologicalGames.PoolManager.Pools["ItemsPool"].Spawn("Monster_big_boss");
            boss.GetComponent<MonsterBossObs>().Init();
            boss.SetParent(transform, false);
            boss.localPosition = new Vector3(7f, 0, 0);
        }
        void RecycleBoss()
        {
            SpawnPool pool = PathologicalGames.PoolManager.Pools["ItemsPool"];
            if (pool.IsSpawned(boss))
                pool.Despawn(boss);
        }
        #endregion

        #region 对外公开的方法
        /// <summary>
        /// boss被击败
        /// </summary>
        public void BossBeKilled()
        {
            // exitLock is cleared in base EnterSpace, so it lets only the first of a kill or a
            // timeout end the space.
            if (exitLock) return;
            exitLock = true;
            RecycleBoss();
            if (MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Playing_unbeatable))
            {
                RoleCtrl.rolePartical.FlyParticle(false);
                KillHelperCheck.Instance.Reset();
            }
            ChangeToCheck.Instance.StartWave(ChangeToCheck.ChangeType.ToSliver);
            DropItemMgr.Instance.DropItem_boss(boss.position);
            GameUIControl.Instance.StopBossCountDown(true);
            MonoSingletonBase<GameInfo>.Instance.isBossSpaceRewardTime = true;
            if (BossBeKilledEvent != null)
            {
                BossBeKilledEvent(true);
            }

            StopCoroutine("CheckRolePos");
            StartCoroutine("CheckRolePos");
        }
        #endregion
        IEnumerator CheckRolePos()
        {
            float waitTime = 0.2f;
            float curTime = 0;
            // Waits one physics step at a time until the role has reached the boss's x position
            // and the game is unpaused.
            while (RoleCtrl.transform.position.x < boss.position.x || MonoSingletonBase<GameInfo>.Instance.IsPause) {
                yield return new WaitForFixedUpdate();
            }
           
            RoleCtrl.isStopRun = true;
            RoleCtrl.animatorManager.Win();
            // Counts 0.2 s of unpaused fixed time for the win pose; with a 0.02 s fixed step that
            // is ten steps.
            while (curTime < waitTime)
            {
                curTime+=Time.fixedDeltaTime;
                yield return new WaitForFixedUpdate();
                while (MonoSingletonBase<GameInfo>.Instance.IsPause)
                {
                    yield return new WaitForFixedUpdate();
                }
            }
            // ExitSpace is called directly here; exitLock was already set by BossBeKilled, so a
            // later SpaceTimeOut does nothing.
            ExitSpace();
        }

        void SpaceTimeOut()
        {
            if (exitLock) return;
            exitLock = true;
            ExitSpace();
        }
    }
}
