/*
 * Base behaviour for ordinary monster obstacles, driven by the ObstacleBase collider callbacks.
 * Init resets a pooled instance: flags, kill type, helmet child, effects and HP from level config.
 * FindCollider plays a parry, AttackCollider plays the attack with a hit effect, and GetItem hurts
 * the player. BeKill upgrades the kill type, drops items, plays effects, pays tread bonuses,
 * counts the kill and picks one of four exit motions; three of them end in a pool despawn.
 * SuccessKillAddValue then pays the kill score once, guarded by isActive. Pause handling covers
 * transform tweens and the tween id BeAttackTween.
 */
using UnityEngine;
using System.Collections;
using CustomET;
using PathologicalGames;
using DG.Tweening;
using System;

namespace SolbeTro
{
    /// <summary>
    /// 怪物状态
    /// </summary>
    public class MonsterObs : ObstacleBase
    {
        public MonsterType monsterType = MonsterType.BeijiXiong;
        public FormType formType = FormType.Small;

        public bool WithHelmet = false;

        public MonsterAnimator monsterAnimator;
        private MonsterAniCallBack[] states;

        public ParticleSystem findEffect;
        public ParticleSystem fightEffect;

        public Transform monsterBody;

        public Vector3 beAttackPos;

        /// <summary>
        /// Subclasses skip their pause handling while this is true.
        /// </summary>
        public bool isAttacking = false;

        [HideInInspector]
        public bool isHelperKilled = false;

        public KillType killType = KillType.Normal;

        //怪物HP  预留
        public float MonsHP = 100f;

        public ParticleSystem attackParticle;

        void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += new GameInfo.DataChangeHandle<bool>(PauseEvent);
        }

        void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= new GameInfo.DataChangeHandle<bool>(PauseEvent);
        }

        /// <summary>
        /// 暂停事件
        /// </summary>
        /// <param name="isPuase"></param>
        private void PauseEvent(bool isPuase)
        {
            if (isPuase)
            {
                transform.DOPause();
                // The knockback tween from BeAttack is paused by its id as well as through the
                // transform.
                DOTween.Pause("BeAttackTween");
            }
            else
            {
                transform.DOPlay();
                DOTween.Play("BeAttackTween");
            }
        }

        private void PlayFindEffect()
        {
            if (findEffect == null)
            {
                return;
            }
            findEffect.gameObject.SetActive(true);
            findEffect.Play();
        }

        /// <summary>
        /// 播放战斗特效
        /// </summary>
        public void PlayFightEffect()
        {
            if (fightEffect == null)
            {
                return;
            }
            fightEffect.gameObject.SetActive(true);
            fightEffect.Play();
        }

        private void StopFightEffect()
        {
            if (fightEffect == null)
            {
                return;
            }
            fightEffect.gameObject.SetActive(false);
            fightEffect.Stop();
        }

        public override void Init()
        {
            base.Init();
            gameObject.SetActive(true);
            //重置大小
            transform.localScale = Vector3.one;
            // isActive marks the monster as able to react and to be scored; SuccessKillAddValue
            // clears it, and the boss also reads it.
            isActive = true;
            isHelperKilled = false;
            // Reset here because a pooled instance keeps the kill type of its last death.
            killType = KillType.Normal;
            //查找搜索动画组件
            if (monsterAnimator == null)
            {
                // Looked up once and kept; later Inits reuse the same reference.
                monsterAnimator = GetComponentInChildren<MonsterAnimator>();
            }
            //查看是否带头盔
            gameObject.FindChildByName("Toukui").SetActive(WithHelmet);

            // In common fights HP is the first '|'-separated value of the level's Monster1 (Small)
            // or Monster2 (Big) string; otherwise it is 100 or 200. Other form types keep the
            // current MonsHP.
            if (formType == FormType.Small)
            {
                MonsHP = GlobalVarMgr.CurFightType == FightType.common ? MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Monster1.ToArray<float>('|')[0] : 100;
            }
            else if (formType == FormType.Big)
            {
                MonsHP = GlobalVarMgr.CurFightType == FightType.common ? MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Monster2.ToArray<float>('|')[0] : 200;
            }

            // Effects start hidden and are switched on by the play methods.
            if (findEffect != null)
            {
                findEffect.gameObject.SetActive(false);
            }
            if (fightEffect != null)
            {
                fightEffect.gameObject.SetActive(false);
            }
            if (attackParticle != null)
            {
                attackParticle.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 动画出现效果
        /// </summary>
        public virtual void StartAnimation()
        {
        }

        /// <summary>
        /// 动画暂停效果
        /// </summary>
        /// <param name="pause"></param>
        public virtual void SetAnimPauseState(bool pause)
        {
        }

        /// <summary>
        /// 碰撞范围看到怪
        /// </summary>
        public override void FindCollider()
        {
            // Inactive monsters ignore the collider callbacks.
            if (!isActive)
            {
                return;
            }

            // No parry animation is played inside a special space.
            if (!MonoSingletonBase<GameInfo>.Instance.isSpecialSpace)
            {
                monsterAnimator.ParryAction();
            }
        }

        /// <summary>
        /// 碰撞范围攻击怪
        /// </summary>
        public override void AttackCollider()
        {
            if (!isActive)
            {
                return;
            }
            // The monster does not attack while the kill helper is active.
            if (KillHelperCheck.Instance.KillHelperState)
            {
                return;
            }
            monsterAnimator.Attack();
            RunscenePSMgr.Instance.PlayItemEffect(transform.position, "WanMeiTiShi", 0);
            if (attackParticle != null)
            {
                attackParticle.gameObject.SetActive(true);
                attackParticle.Play();
            }
        }

        /// <summary>
        /// 碰撞范围被怪攻击
        /// </summary>
        public override void GetItem()
        {
            if (!isActive)
            {
                return;
            }
            // The fight effect stops once the monster reaches the player.
            StopFightEffect();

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

        /// <summary>
        /// 怪物被击打
        /// </summary>
        public void BeAttack()
        {
            // Killing the previous knockback first keeps repeated hits from stacking blended
            // moves.
            DOTween.Kill("BeAttackTween");

            if (formType == FormType.Small)
            {
                // Small forms are knocked back 2 units in +x over 0.3 s; every other form is
                // knocked back 2.5 units.
                transform.DOBlendableMoveBy(new Vector3(2, 0, 0), 0.3f).SetEase(Ease.Linear).SetId("BeAttackTween");
            }
            else
            {
                transform.DOBlendableMoveBy(new Vector3(2.5f, 0, 0), 0.3f).SetEase(Ease.Linear).SetId("BeAttackTween");
            }
        }

        /// <summary>
        /// 怪物被击杀
        /// </summary>
        public override KillType BeKill()
        {
            // An inactive monster reports None and does nothing else.
            if (!isActive)
            {
                return KillType.None;
            }

            //分数加完怪物消失
            if (isHelperKilled || isTreadMons || MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsTianshenFuti || MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsLeidianFuti ||
                MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsPegtopKill)
            {
                // A helper kill, a tread kill or any of the three role skill states turns the kill
                // Prefect; otherwise it stays Normal from Init.
                killType = KillType.Prefect;
            }

            // Runs while the monster is still at the position where it was killed.
            DropItemMgr.Instance.DropItem_killMons(this);

            //击中怪物
            Collider col = transform.FindChild("BoxCollider").GetComponent<Collider>();
            // The hit point is half the collider's width to the right of its transform: a pivot at
            // x 10 with bounds 2 wide gives x 11.
            beAttackPos = CalculationAttackPos(col);

            //死亡火花
            if (MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsTianshenFuti)
            {
                RunscenePSMgr.Instance.PlayItemEffect(beAttackPos + new Vector3(0.8f, 0, 0), "JN_tianshenxiafang");
            }

            // Perfect kills in the boss space get the large boss-hit effect; every other kill gets
            // the ordinary burst.
            if (MonoSingletonBase<GameInfo>.Instance.isBossSpace && killType == KillType.Prefect)
            {
                RunscenePSMgr.Instance.PlayItemEffect(beAttackPos, "JN_bossshouji_da");
            }
            else {
                RunscenePSMgr.Instance.PlayItemEffect(beAttackPos, "Role_BaoDian");
            }

            StopFightEffect();
            
            if (isTreadMons)
            {
                // Tread bonuses come from the property add table; score and coin are truncated to
                // int, while MP stays a float.
                int addScore = (int) MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_score_tread);
                int addCoin = (int) MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_coin_tread);
                float addMp = MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_vigor_tread);

                GameUIControl.Instance.ShowScoreAndCoin(addScore, addCoin);
                MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += addScore;
                MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin += addCoin;
                MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurMp += addMp;
                MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts++;

                RoleController.Instance.roleSkill.TreadMonsRecoverHpCheck();
            }

            if (monsterType == MonsterType.BeijiXiong)
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_BJX_Die);
                MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBJXCounts++;
            }
            else if (monsterType == MonsterType.XiongmaoJJ)
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_Slime_Die);
                MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillXMJJCounts++;
            }
            else if (monsterType == MonsterType.HeiXiong)
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_CacTi_Die);
                MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillNHXCounts++;
            }

            // Role state is sampled here to choose the exit motion below.
            bool isAttack = RoleController.Instance.isAttacking;
            bool isShield = RoleController.Instance.isShield || RoleController.Instance.isOneceShield;

            // Exit motion priority: the boss space comes first, then tread kills recycle at once,
            // then a shielded role that is not attacking knocks the monster away, and anything
            // else takes the default fly-off.
            if (MonoSingletonBase<GameInfo>.Instance.isBossSpace)
            {
                if (killType == KillType.Prefect)
                {
                    DeadMoveToBoss();
                }
                else
                {
                    DeadMoveToSide();
                }
            }
            else if (isTreadMons)
            {
                Recycle();
            }
            else if (!isAttack && isShield)
            {
                AttackAway();
            }
            else
            {
                DeadMoveXYAction();
            }

            // Callers get the final kill type, which SuccessKillAddValue later reads for scoring.
            return killType;
        }

        private Vector3 CalculationAttackPos(Collider col)
        {
            return col.transform.position + Vector3.right * col.bounds.size.x / 2f;
        }

        private void DeadMoveToBoss()
        {
            monsterAnimator.Dead();
            // StartCoroutine needs an active GameObject, hence the check.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("DeadMoveToBossRecycle");
            }
        }

        private IEnumerator DeadMoveToBossRecycle()
        {
            // The y offset is drawn so the monster ends between local y 0 and 1. From local y 2
            // the offset lies in [-2, -1]; x always moves 7.
            Vector3 moveBy = new Vector3(7, UnityEngine.Random.Range(-transform.localPosition.y, 1 - transform.localPosition.y), 0);
            transform.DOBlendableLocalMoveBy(moveBy, 0.3f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);
            RunscenePSMgr.Instance.PlayItemEffect(monsterBody.position + new Vector3(1.5f, 0, 0), "Sw_xiaoguai");
            //回收处理
            if (transform.gameObject.activeInHierarchy)
            {
                // pool comes from ObstacleBase, and the despawn is skipped if the object was
                // disabled during the wait.
                pool.Despawn(transform);
            }
        }

        private void DeadMoveToSide()
        {
            monsterAnimator.Dead();
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("DeadMoveToSideRecycle");
            }
        }

        private IEnumerator DeadMoveToSideRecycle()
        {
            // Moves a random 3 to 4 units both right and up.
            Vector3 moveBy = new Vector3(UnityEngine.Random.Range(3f, 4f),
                UnityEngine.Random.Range(3f, 4f), 0);
            transform.DOBlendableLocalMoveBy(moveBy, 0.3f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);
            RunscenePSMgr.Instance.PlayItemEffect(monsterBody.position + new Vector3(1f, 0, 0), "Sw_xiaoguai");
            //回收处理
            if (transform.gameObject.activeInHierarchy)
            {
                pool.Despawn(transform);
            }
        }

        private void DeadMoveXYAction()
        {
            monsterAnimator.Dead();
            if (gameObject.activeInHierarchy)
            {
                DeadActionMoveXYRecycle();
            }
        }

        private void DeadActionMoveXYRecycle()
        {
            Vector3 moveBy = new Vector3(4.6f, UnityEngine.Random.Range(1f, 3f), 0);
            // This path uses the tween's OnComplete instead of a coroutine, so the despawn waits
            // for the tween to finish, including any time it stays paused.
            transform.DOBlendableLocalMoveBy(moveBy, 0.3f).SetEase(Ease.Linear).OnComplete(delegate
            {
                RunscenePSMgr.Instance.PlayItemEffect(monsterBody.position + new Vector3(1f, 0, 0), "Sw_xiaoguai");
                //回收处理
                if (transform.gameObject.activeInHierarchy)
                {
                    pool.Despawn(transform);
                }
            });
        }

        /// <summary>
        /// 怪物杀死后加分
        /// </summary>
        public void SuccessKillAddValue()
        {
            // A propertyId of 0 has no config entry to score from. Clearing isActive turns a
            // second call into a no-op, so each kill pays once.
            if (propertyId == 0 || !isActive)
            {
                return;
            }
            isActive = false;

            int addScore = 0;
            switch (killType)
            {
                case KillType.Normal:
                    // Normal kills in the boss space score nothing here.
                    if (!MonoSingletonBase<GameInfo>.Instance.isBossSpace)
                    {
                        addScore = Singleton<ObstacleModel>.Instance.GetObsScore(propertyId);
                    }
                    break;
                case KillType.Prefect:
                    // Perfect streak score is 50 + (prefectTime − 1) × 10: streak 1 gives 50 and
                    // streak 5 gives 90. From streak 36 on, the cap of 400 applies.
                    int incrementScore = 50 + (MonsterCheck.Instance.prefectTime - 1) * 10;
                    if (MonoSingletonBase<GameInfo>.Instance.isBossSpace)
                    {
                        // In the boss space the config score replaces the streak score, and no
                        // perfect banner is shown.
                        addScore = Singleton<ObstacleModel>.Instance.GetObsScore(propertyId);
                    }
                    else
                    {
                        addScore = incrementScore > 400 ? 400 : incrementScore;
                        GameUIControl.Instance.ShowPerfect(MonsterCheck.Instance.prefectTime, addScore);

                        GameUIControl.Instance.Speak(MonsterCheck.Instance.prefectTime);
                    }
                    // Perfect bonuses from the property add table are paid on top of addScore,
                    // both inside and outside the boss space.
                    int addScore2 =
                        (int) MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_score_perfect);
                    int addCoin =
                        (int) MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_coin_perfect);
                    int addMp = (int) MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_mp_perfect);
                    MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += addScore2;
                    MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin += addCoin;
                    MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurMp += addMp;

                    GameUIControl.Instance.ShowScoreAndCoin(addScore2, addCoin);

                    break;
            }
            // Kill types other than Normal and Prefect add 0.
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += addScore;
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.KillMonsScore += addScore;
        }
    }
}
