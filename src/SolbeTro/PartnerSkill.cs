/*
 * Runs a partner's active skills. PlaySkill stores the level, zeroes the round counter and fires
 * an inspector-wired event whose listeners start one skill routine. Most skills first call
 * MovePartnerToRightTop, which tweens the controller's OffsetToRole to (3,0,0) and then hands a
 * list of weapon or prop transforms to a skill-specific callback. That callback repeats its
 * action, comparing skillCount with skillLevel, and on the last round tweens OffsetToRole back to
 * zero under the shared id "OffsetToRoleTween". The pegtop skill instead freezes play through
 * GameInfo.IsPause and chains its steps with timed calls, while pause events pause and resume the
 * partner's transform tweens and the shared offset tween.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using PathologicalGames;
using CustomET;

namespace SolbeTro
{

    public class PartnerSkill : MonoBehaviour
    {
        /// <summary>
        /// PlaySkill invokes these inspector-configured listeners with no arguments, so the
        /// listeners decide which skill routine runs.
        /// </summary>
        [SerializeField]
        PartnerSkillEvent SkillEvent;
        /// <summary>
        /// Every skill reads the partner's transforms, obstacle checker and offset through this, so
        /// it must be assigned before PlaySkill or a pause event arrives.
        /// </summary>
        [HideInInspector]
        public PartnerController partnerCtrl;
        /// <summary>
        /// Number of rounds a skill performs; for example, level 3 gives 3 throws, 3 props or 3
        /// waves.
        /// </summary>
        int skillLevel;
        /// <summary>
        /// Rounds done so far. Each attack, prop launch or wave increments it, and it is compared
        /// with skillLevel to decide whether to repeat or finish.
        /// </summary>
        int skillCount;

        /// <summary>
        /// The counter is reset before the event fires, so a skill started again does not inherit
        /// rounds from its previous use.
        /// </summary>
        public void PlaySkill(int skillLv)
        {
            skillLevel = skillLv;
            skillCount = 0;
            if (SkillEvent != null)
                SkillEvent.Invoke();
        }

        /// <summary>
        /// The subscription follows enable and disable, so a disabled component stops receiving
        /// pause changes.
        /// </summary>
        private void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        private void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        /// <summary>
        /// Pauses or resumes DOTween tweens targeting the listed transforms, plus the offset tweens
        /// by id. A new weapon transform on the controller has to be added to both branches, or its
        /// flight keeps moving during a pause.
        /// </summary>
        private void PauseEvent(bool isPause)
        {
            if(isPause)
            {
                transform.DOPause();
                partnerCtrl.transform.DOPause();
                DOTween.Pause("OffsetToRoleTween");

                partnerCtrl.SpearTran.DOPause();
                partnerCtrl.FireBirdTran.DOPause();
                partnerCtrl.ShieldTran.DOPause();
                partnerCtrl.MagnetTran.DOPause();
                partnerCtrl.XiepingTran.DOPause();
                partnerCtrl.LeidianTran.DOPause();
                partnerCtrl.PowerTran.DOPause();
                partnerCtrl.TianshenTran.DOPause();
                
                partnerCtrl.partner.DOPause();

                return;
            }
            
            transform.DOPlay();
            partnerCtrl.transform.DOPlay();
            DOTween.Play("OffsetToRoleTween");

            partnerCtrl.SpearTran.DOPlay();
            partnerCtrl.FireBirdTran.DOPlay();
            partnerCtrl.ShieldTran.DOPlay();
            partnerCtrl.MagnetTran.DOPlay();
            partnerCtrl.XiepingTran.DOPlay();
            partnerCtrl.LeidianTran.DOPlay();
            partnerCtrl.PowerTran.DOPlay();
            partnerCtrl.TianshenTran.DOPlay();

            partnerCtrl.partner.DOPlay();
        }


        #region 金币暴
        //金币暴
        
        SpawnPool effectSp;
        /// <summary>
        /// Effect spawned under the partner while it is shifted right. It is despawned on the last
        /// round, and IsSpawned guards each despawn because several paths reach it.
        /// </summary>
        Transform moveEffect;
        /// <summary>
        /// Coroutine helper added to this GameObject on the first pegtop use and reused afterwards.
        /// </summary>
        IEnumeratorUtil PegtopSkillIE;
        Transform pegtopEffect;
        /// <summary>
        /// Runtime copy of the partner icon, kept so it can be destroyed on the next use or in
        /// OnDestroy; textures made with new Texture2D are not released by garbage collection
        /// alone.
        /// </summary>
        Texture2D pegtopIconTex;
        /// <summary>
        /// Lift between the role's origin and the partner while the partner carries the role out of
        /// a pit.
        /// </summary>
        Vector3 rolePosOffest = new Vector3(0f, 0.3f, 0f);

        private void OnDestroy()
        {
            if (pegtopIconTex != null)
                Destroy(pegtopIconTex);
        }

        /// <summary>
        /// Pegtop timeline: now, freeze the game, show the special background, add the score and
        /// coin bonus and spawn the effect; after the helper's callback, PegtopSkill; 0.8 s later
        /// DropItem; 0.6 s after that, EndPegtopSkill unfreezes the game.
        /// </summary>
        public void PlayPegtopSkill()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPause = true;
            BackgroundControllor.Instance.ShowSpecailSpaceBG(true);

            if(effectSp == null)
                effectSp = PoolManager.Pools["ParticlePool"];
            RoleController.Instance.animatorManager.Idle();

            // The bonuses are cast to int, so fractions are dropped; PegtopSkill reads the same
            // values again for display.
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.RoleSkill_score_add);
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin += (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.RoleSkill_coin_add);
            
            pegtopEffect = effectSp.Spawn("JN_aoyi_1");
            // Subtracting the follow offset from the camera position puts the effect where the
            // camera is aimed.
            pegtopEffect.position = CameraFollow.instace.transform.position - CameraFollow.instace.cameraFollowDeltaPos;
            var name = pegtopEffect.GetComponentInChildren<PegtopSkillNameCtrl>();
            if(name != null)
            {
                name.SetText(Singleton<PartnerModel>.Instance.GetCurPartner().SkillCur.Name);

                Sprite src = Singleton<PartnerModel>.Instance.GetCurPartner().IconImg;
                // Frees the texture from the previous use before replacing it.
                if (pegtopIconTex != null)
                    Destroy(pegtopIconTex);
                // Copies only the sprite's rect out of its source texture, so the label shows just
                // this icon; GetPixels needs the source texture to be readable.
                Texture2D desc = new Texture2D((int)src.rect.width, (int)src.rect.height);
                pegtopIconTex = desc;
                Color[] colors = src.texture.GetPixels((int)src.rect.x, (int)src.rect.y, (int)src.rect.width, (int)src.rect.height);
                desc.SetPixels(colors);
                desc.Apply();
                name.SetIcon(desc);
            }

            if (PegtopSkillIE == null)
                PegtopSkillIE = gameObject.AddComponent<IEnumeratorUtil>();
            // The pegtop effect stays up until this callback runs PegtopSkill.
            PegtopSkillIE.StartUtilCoroutine(1.55f, 0f, null, null, () =>
            {
               PegtopSkill();
            }, false, true);
        }

        void PegtopSkill()
        {
            // Avoids despawning an effect the pool has already taken back.
            if (effectSp.IsSpawned(pegtopEffect))
                effectSp.Despawn(pegtopEffect);

            var score = (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.RoleSkill_score_add);
            var coin = (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.RoleSkill_coin_add);
            GameUIControl.Instance.ShowScoreAndCoin(score, coin);

            KillHelperCheck.Instance.KillHelperTrriger(0.4f, 7f, new Vector3(0.1f, 7f, 7f), false, true, true);
            RunscenePSMgr.Instance.PlayItemEffect(RoleController.Instance.transform.position, Singleton<RoleModel>.Instance.RoleList[RoleController.Instance.CurRoleId - 1].SkillEffectName, 0f, false);

            RoleController.Instance.animatorManager.SetSpeed(0.6f);
            RoleController.Instance.animatorManager.LeidianActivate();
            // Invoke finds methods by name, so renaming DropItem or EndPegtopSkill breaks the
            // chain and leaves the game paused.
            Invoke("DropItem", 0.8f);
        }

        void DropItem()
        {
            var camare = CameraFollow.instace.transform.position;
            var role = RoleController.Instance.transform.position;
            // Items drop 3.5 units right of the camera, at the camera's height and the role's
            // depth.
            DropItemMgr.Instance.DropItem_Pegtop(new Vector3(camare.x + 3.5f, camare.y, role.z));
            Invoke("EndPegtopSkill", 0.6f);
        }

        void EndPegtopSkill()
        {
            // Undoes the slowed animation from PegtopSkill and clears the pause set at the start.
            RoleController.Instance.animatorManager.SetSpeed(1f);
            MonoSingletonBase<GameInfo>.Instance.IsPause = false;
            BackgroundControllor.Instance.ShowSpecailSpaceBG(false);
        }
        #endregion

        #region 通用
        /// <summary>
        /// Shared opener: spawns the move effect under the partner, flags the controller and tweens
        /// OffsetToRole to (3,0,0) over 2 s. The callback receives weaponOrProp only when that
        /// tween completes, so skill work starts after the partner arrives; the id lets PauseEvent
        /// find the tween.
        /// </summary>
        void MovePartnerToRightTop(CallbackHandle callback, List<Transform> weaponOrProp)
        {
            if(effectSp == null)
                effectSp = PoolManager.Pools["ParticlePool"];
            moveEffect = effectSp.Spawn("JN_fire_huoban");
            moveEffect.SetParent(partnerCtrl.transform);
            moveEffect.localPosition = partnerCtrl.partner.localPosition;

            partnerCtrl.IsMoveToRightTop = true;
            DOTween.To(() => { return partnerCtrl.OffsetToRole; }, x => { partnerCtrl.OffsetToRole = x; }, new Vector3(3, 0, 0),2).OnComplete(() =>
            {
                if (callback != null)
                    callback(weaponOrProp);
            }).SetId("OffsetToRoleTween");
        }
        #endregion

        #region 发射飞矛
        public void SkillThrowSpear()
        {
            // Only the spear is passed; AttackObsMonsAcion uses index 0 for every throw.
            CallbackHandle check = CheckObsMons;
            List<Transform> weapons = new List<Transform>();
            weapons.Add(partnerCtrl.SpearTran);
            MovePartnerToRightTop(check,weapons);
        }
        #endregion

        #region 发射飞禽 
        public void SkillAttackMonster()
        {
            CallbackHandle check = CheckObsMons;
            List<Transform> weapons = new List<Transform>();
            weapons.Add(partnerCtrl.FireBirdTran);
            MovePartnerToRightTop(check, weapons);
        }
        #endregion

        #region 共用
        /// <summary>
        /// Starts a fresh coroutine on every call, including the retry from CheckObsMonsIE.
        /// </summary>
        void CheckObsMons(List<Transform> weapon)
        {
            StartCoroutine(CheckObsMonsIE(weapon));
        }

        IEnumerator CheckObsMonsIE(List<Transform> weapon)
        {
            // Clears the obstacle list and sweeps the trigger box forward, which refills the list
            // through OnTriggerEnter.
            partnerCtrl.skillCheck.Recheck();
            float duration = partnerCtrl.skillCheck.RecheckDuration;
            float curDur = 0;
            // Only unpaused frames count: time is added once per pass, then the inner loop holds
            // while the game is paused or the partner is hidden.
            while (curDur < duration)
            {
                curDur += Time.deltaTime;

                yield return new WaitForEndOfFrame();

                while (MonoSingletonBase<GameInfo>.Instance.IsPause || partnerCtrl.partnerIsHide)
                {
                    yield return new WaitForEndOfFrame();
                }
            }


            // Waits with no time limit until at least one obstacle is detected.
            while(partnerCtrl.skillCheck.ObstaclesList.Count<1)
            {
                yield return new WaitForEndOfFrame();
            }

            bool gotObs = false;
            // Drops inactive obstacles from the front until an active one is found; for example,
            // [inactive, active] removes the first entry and attacks once.
            while (partnerCtrl.skillCheck.ObstaclesList.Count > 0)
            {
                var obs = partnerCtrl.skillCheck.ObstaclesList[0];
                if (!obs.isActive)
                {
                    partnerCtrl.skillCheck.ObstaclesList.Remove(obs);
                }
                else
                {
                    gotObs = true;

                    AttackObsMonsAcion(weapon);
                    break;
                }
            }


            // Every entry was inactive and has been removed, so the sweep and wait start over in a
            // new coroutine.
            if (!gotObs)
            {
                CheckObsMons(weapon);
            }
        }

        /// <summary>
        /// One round of the weapon attack. It calls itself again from its tween callback until
        /// skillCount reaches skillLevel, and every round hits whatever is still listed from the
        /// last sweep.
        /// </summary>
        void AttackObsMonsAcion(List<Transform> weapon)
        {
            skillCount++;
            partnerCtrl.animatorManager.Attack();

            weapon[0].gameObject.SetActive(true);
            // Parenting first lets the start point be set relative to the partner; unparenting
            // then keeps that world position, so the weapon flies independently of the partner.
            weapon[0].SetParent(partnerCtrl.transform);
            weapon[0].localPosition = partnerCtrl.partner.localPosition + new Vector3(-3, 3.3f, -0.2f);
            weapon[0].SetParent(null);
            weapon[0].GetComponent<PartnerSkillProp>().Init();


            // Aims 2.5 right of and 1 below the partner, then replaces the height with the first
            // obstacle's y plus 0.35 when an obstacle is listed.
            Vector3 targetPos = partnerCtrl.partner.position + new Vector3(2.5f, -1f, 0);
            if (partnerCtrl.skillCheck.ObstaclesList.Count > 0)
            {
                targetPos = new Vector3(targetPos.x, partnerCtrl.skillCheck.ObstaclesList[0].transform.position.y + 0.35f, targetPos.z);
            }
            weapon[0].DOMove(targetPos, 0.5f).OnComplete(() =>
            {
                // Hits every listed obstacle, not just the aimed one: a MonsterObs is killed,
                // otherwise an ObstacleBase takes its final hit.
                for (int i = 0; i < partnerCtrl.skillCheck.ObstaclesList.Count; i++)
                {

                    MonsterObs m;
                    ObstacleBase obs;
                    if ((m = partnerCtrl.skillCheck.ObstaclesList[i].GetComponent<MonsterObs>()) != null)
                    {
                        m.BeKill();
                    }
                    else if ((obs = partnerCtrl.skillCheck.ObstaclesList[i].GetComponent<ObstacleBase>()) != null)
                    {
                        obs.FinalHit();
                    }
                }
                DropItemMgr.Instance.DropItem_specifyItems(targetPos, new int[] { 4000, 4000, 4000, 4000, 4000 });
                RunscenePSMgr.Instance.PlayItemEffect(targetPos + new Vector3(2f, -0.35f, 0f), "JN_chonjibo2", 0f, false);
                RunscenePSMgr.Instance.PlayItemEffect(targetPos + new Vector3(2f, -0.35f, 0f), "Sw_xiaoguai", 0f, false);

                if (effectSp == null)
                    effectSp = PoolManager.Pools["ParticlePool"];
                // After the first round, IsSpawned is false and this step is skipped.
                if (effectSp.IsSpawned(moveEffect))
                    effectSp.Despawn(moveEffect);

                // Returns the weapon's pooled children and parks it under the partner for the next
                // round.
                weapon[0].GetComponent<PartnerSkillProp>().Reset();
                weapon[0].SetParent(partnerCtrl.transform);
                weapon[0].localPosition = Vector3.zero;


                partnerCtrl.IsMoveToRightTop = false;
                // With skillLevel 2, the first round leaves skillCount at 1, so a second throw
                // follows; after it, skillCount is 2 and the partner flies back over 2 s.
                if (skillCount < skillLevel)
                {
                    AttackObsMonsAcion(weapon);
                }
                else
                {
                    partnerCtrl.RecheckAutoSkill();
                    partnerCtrl.StartFlyAni();
                    DOTween.To(() => { return partnerCtrl.OffsetToRole; }, x => { partnerCtrl.OffsetToRole = x; }, new Vector3(0, 0, 0), 2).SetId("OffsetToRoleTween");
                }
            });

        }
        #endregion

        #region 创建护盾or磁铁
        /// <summary>
        /// RandomUtil.RandomTs picks the props from the shield, magnet and power transforms, with
        /// skillLevel as the count. CreateProp indexes the result by skillCount, so it needs at
        /// least skillLevel entries.
        /// </summary>
        public void SkillCreateShieldOrMagnet()
        {
            CallbackHandle check = CreateProp;
            int times = skillLevel;
            List<Transform> props = new List<Transform>();
            props.Add(partnerCtrl.ShieldTran);
            props.Add(partnerCtrl.MagnetTran);
            props.Add(partnerCtrl.PowerTran);
            List<Transform> propAdd = RandomUtil.RandomTs(times, props);
            
            MovePartnerToRightTop(check, propAdd);
        }
        #endregion

        #region 创建闪电or洗屏
        public void SkillCreateLeidOrXiep()
        {
            CallbackHandle check = CreateProp;
            int times = skillLevel;
            List<Transform> props = new List<Transform>();
            props.Add(partnerCtrl.LeidianTran);
            props.Add(partnerCtrl.XiepingTran);
            props.Add(partnerCtrl.TianshenTran);
            List<Transform> propAdd = RandomUtil.RandomTs(times, props);
            
            MovePartnerToRightTop(check, propAdd);
        }

        /// <summary>
        /// Launches the next prop or finishes. For skillLevel 2: the first call (count 0) launches
        /// propList[0] and count becomes 1. When that flight completes, count 1 equals level-1, so
        /// the partner heads back over 2.5 s, propList[1] launches and count becomes 2. The next
        /// completion ends the skill.
        /// </summary>
        void CreateProp(List<Transform> propList)
        {
            if(effectSp == null)
                effectSp = PoolManager.Pools["ParticlePool"];

            if (skillCount >= skillLevel)
            {
                partnerCtrl.RecheckAutoSkill();
                partnerCtrl.StartFlyAni();
            }
            else
            {
                if (skillCount == skillLevel-1)
                {
                    if (effectSp.IsSpawned(moveEffect))
                        effectSp.Despawn(moveEffect);
                    partnerCtrl.IsMoveToRightTop = false;
                    DOTween.To(() => { return partnerCtrl.OffsetToRole; }, x => { partnerCtrl.OffsetToRole = x; }, new Vector3(0, 0, 0), 2.5f).SetId("OffsetToRoleTween");
                }
                CreateProp(propList, propList[skillCount++]);
            }
        }

        /// <summary>
        /// Flies one prop along a path relative to the role, and calls CreateProp(propList) when
        /// the path completes to chain the next launch.
        /// </summary>
        void CreateProp(List<Transform> propList,Transform prop)
        {
            prop.gameObject.SetActive(true);
            prop.position = partnerCtrl.partner.position;
            prop.GetComponent<PartnerSkillProp>().Init();

            Transform role = RoleController.Instance.transform;
            // The offset goes to (3.8,2.5,0) over 1.5 s, then to (0.05,0.4,0) over 2.5 s, so each
            // prop flight lasts 4 s.
            Vector3 offset = prop.position - role.position;
            float oriY = role.position.y;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(DOTween.To(() => { return offset; }, x => { offset = x; }, new Vector3(3.8f, 2.5f, 0), 1.5f));
            sequence.Append(DOTween.To(() => { return offset; }, x => { offset = x; }, new Vector3(0.05f, 0.4f, 0), 2.5f));
            sequence.OnUpdate(() =>
            {
                // x and z track the role exactly, while oriY eases toward the role's height by a
                // deltaTime fraction each frame, smoothing vertical jumps.
                prop.position = new Vector3(role.position.x + offset.x, oriY + offset.y, role.position.z + offset.z);
                oriY = Mathf.Lerp(oriY, role.position.y, 1 * Time.deltaTime);

                // Once the pool has taken the item back, the prop is parked and hidden, but the
                // sequence keeps running and still chains the next prop when it completes.
                if (!prop.GetComponent<PartnerSkillProp>().PropEnabled)
                    PropStopMove(prop); 
            });
            sequence.OnComplete(() =>
            {
                CreateProp(propList);
                PropStopMove(prop);
            });
        }

        /// <summary>
        /// localPosition is relative to the prop's current parent, which this method leaves
        /// unchanged.
        /// </summary>
        void PropStopMove(Transform prop)
        {
            prop.localPosition = new Vector3(0, 1.1f, 0);
            prop.GetComponent<PartnerSkillProp>().Reset();
            prop.gameObject.SetActive(false);
        }
        #endregion

        #region 金币浪
        /// <summary>
        /// Null is passed because the wave uses no transforms.
        /// </summary>
        public void SkillGoldWave()
        {
            MovePartnerToRightTop(StartWave, null);
        }

        void StartWave(List<Transform> list)
        {
            GoldWave();
        }

        /// <summary>
        /// One wave per call, repeated through Invoke every 0.8 s. For skillLevel 3, waves fire at
        /// 0, 0.8 and 1.6 s after arrival, and the skill finishes at 2.4 s; the partner starts back
        /// on the last wave.
        /// </summary>
        void GoldWave()
        {
            if(effectSp == null)
                effectSp = PoolManager.Pools["ParticlePool"];

            if (skillCount >= skillLevel)
            {
                partnerCtrl.RecheckAutoSkill();
                partnerCtrl.StartFlyAni();
            }
            else
            {
                if (skillCount == skillLevel-1)
                {
                    if (effectSp.IsSpawned(moveEffect))
                        effectSp.Despawn(moveEffect);
                    partnerCtrl.IsMoveToRightTop = false;
                    DOTween.To(() => { return partnerCtrl.OffsetToRole; }, x => { partnerCtrl.OffsetToRole = x; }, new Vector3(0, 0, 0), 2.5f).SetId("OffsetToRoleTween");
                }
                skillCount++;

                ChangeToCheck.Instance.StartWave(ChangeToCheck.ChangeType.ToCoin);
                // Invoke uses the method name, so renaming GoldWave stops the repeat.
                Invoke("GoldWave", 0.8f);
            }
        }
        #endregion

        #region 拖拽出火坑
        public void SkillDragFromPit()
        {
            MovePartnerToRightTop(DragRoleCheck,null);
        }

        /// <summary>
        /// Registers a handler with the role instead of acting now; the rest runs only when the
        /// role calls it with a target position and a completion action.
        /// </summary>
        void DragRoleCheck(List<Transform> tran)
        {
            RoleController.Instance.AddDragFromPitChance((Vector3 ves,Action action) =>
            {
                Transform partner = partnerCtrl.transform;
                // The partner flies to the role, then moves vertically and horizontally to the
                // target. On each update the role is placed at the partner's position minus the
                // lift, so the role is carried along.
                partner.DOMove(RoleController.Instance.transform.position + rolePosOffest, 0.5f).OnComplete(() =>
                { 
                    Sequence sequence = DOTween.Sequence();
                    sequence.Append(partner.DOMoveY(ves.y, 1f));
                    sequence.Append(partner.DOMoveX(ves.x, 2f));
                    sequence.OnUpdate(() =>
                    {
                        RoleController.Instance.transform.position = partner.position - rolePosOffest;
                    });
                    sequence.OnComplete(() =>
                    {
                        // The role's action runs before the skill is marked done and the partner
                        // returns.
                        if (action != null)
                            action();

                        partnerCtrl.RecheckAutoSkill();

                        if (effectSp == null)
                            effectSp = PoolManager.Pools["ParticlePool"];
                        if (effectSp.IsSpawned(moveEffect))
                            effectSp.Despawn(moveEffect);

                        partnerCtrl.IsMoveToRightTop = false;
                        DOTween.To(() => { return partnerCtrl.OffsetToRole; }, x => { partnerCtrl.OffsetToRole = x; }, new Vector3(0, 0, 0), 2).SetId("OffsetToRoleTween");
                    });
                });
            });
        }
        #endregion

        /// <summary>
        /// Receives whatever list was given to MovePartnerToRightTop, which is null for skills that
        /// use no transforms.
        /// </summary>
        private delegate void CallbackHandle(List<Transform> weapon);
    }
    
    /// <summary>
    /// A concrete serializable subclass, so the event can be stored and edited as a field in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class PartnerSkillEvent : UnityEvent
    { }

}
