/*
 * Runs the player character's active skill and a set of timed power-up effects. Init reads the
 * cooldown and skill level, then starts a one-second first cooldown. CheckSkill and AutoSkill
 * start the PlaySkill coroutine and restart the cooldown through ResetSkillCoolingTime; manual use
 * is gated by skillEnabled. Timed effects each go through a lazily added IEnumeratorUtil, which is
 * given a start action and an end action that set and clear flags, particles and kill checks.
 * Distance-based effects subscribe to GameInfo's distance event and unsubscribe once the run has
 * covered the requested distance.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using DG.Tweening;
using System;

namespace SolbeTro
{
	public class RoleSkill : MonoBehaviour
	{
		/// <summary>
		/// Values count up from 2, so Quanji=2, Zhizhu=3, Qianshui=4 and Zhuanjia=5; ChangeRole
		/// casts them to int and uses them directly as role ids.
		/// </summary>
		public enum ChangeRoleName
		{
			Quanji = 2,
			Zhizhu,
			Qianshui,
			Zhuanjia
		}

		/// <summary>
		/// Seconds of unpaused fixed time needed before the skill can be used again; it is read
		/// once in Init.
		/// </summary>
		private float skillCoolingTime;
		/// <summary>
		/// Cooldown progress, advanced only by FirstCoolingTimeIE or SkillCoolingTimeIE and set
		/// back to zero each time the skill fires.
		/// </summary>
		private float curSkillTime;
		private bool skillEnabled;
		private int skillLevel;

		/// <summary>
		/// Limits the death-triggered effect to once per Init.
		/// </summary>
		private bool deathBeikengPlayed = false;

		private SpawnPool psSp;


		/// <summary>
		/// Each of these is created on first use and then reused. PegtopKillIE and LeidianIE are
		/// added to GameInfo's object; the other three are added to this object.
		/// </summary>
		private IEnumeratorUtil PegtopKillIE;	// t死
		private IEnumeratorUtil LeidianIE;		// 雷电
		private IEnumeratorUtil TianshenIE;		// 天神
		private IEnumeratorUtil BeikengIE;		// 背靠
		private IEnumeratorUtil FullPowerIE;	// 大招

		/// <summary>
		/// Set by PlayDistanceBeikeng and read by CheckBeikengDistance, which compares travelled
		/// distance against startBeikengDis + totalBeikengDis.
		/// </summary>
		private float totalBeikengDis;			// 距离背靠需要跑的总距离
		private float startBeikengDis;			// 背靠短道具状态时，所处的路程
		private Action disBeikengCallback;		// 距离背靠使用当前技能，完成回调函数


		private SpawnPool itemsSp;

		#region 角色技能形态切换

		public ChangeRoleName curChangeName;

		private IEnumeratorUtil ChangeRoleIE;

		#endregion

		#region 踩怪回血

		/// <summary>
		/// 技能冷却且道具已触发
		/// </summary>
		private bool recoverHpEnabled = false;

		private IEnumeratorUtil recoverHpIE;

		#endregion

		/// <summary>
		/// Must run before any skill or particle method, because psSp is only assigned here.
		/// Returns this so the caller can chain it.
		/// </summary>
		public RoleSkill Init()
		{
			skillCoolingTime = ContextMgr.Instance.Role.SkillColdTime;
			skillLevel = ContextMgr.Instance.Role.SkillCount;
			skillEnabled = false;
			deathBeikengPlayed = false;
			curSkillTime = 0f;
			
			psSp = PoolManager.Pools["ParticlePool"];

			// The first cooldown counts to a fixed 1 second, not to skillCoolingTime.
			StartCoroutine("FirstCoolingTimeIE");

			return this;
		}

		// 重置技能冷却
		public void ResetSkillCoolingTime()
		{
			// Both cooling coroutines are stopped before the restart so only one of them advances
			// curSkillTime. They are started by name, which is what lets the string-based
			// StopCoroutine reach them.
			curSkillTime = 0f;
			skillEnabled = false;
			StopCoroutine("FirstCoolingTimeIE");
			StopCoroutine("SkillCoolingTimeIE");
			StartCoroutine("SkillCoolingTimeIE");
		}

		public void AutoSkill()
		{
			StartCoroutine("AutoSkillCheckObsIE");
		}

		IEnumerator AutoSkillCheckObsIE()
		{
			// Checks once per physics step until at least one obstacle is listed, then fires the
			// skill regardless of cooldown.
			while (ObsCheck.Instance.ObstacleList.Count < 1)
			{
				yield return new WaitForFixedUpdate();
			}

			StopCoroutine("SkillCoolingTimeIE");
			StopCoroutine("PlaySkill");
			StartCoroutine("PlaySkill");
			ResetSkillCoolingTime();
		}

		public bool CheckSkill(bool ignoreCooling = false)
		{
			// Returns true when the skill fires. ignoreCooling bypasses the readiness check.
			// Stopping AutoSkillCheckObsIE cancels any pending automatic use so the skill does not
			// fire twice.
			if (skillEnabled || ignoreCooling)
			{
				StopCoroutine("AutoSkillCheckObsIE");
				StopCoroutine("SkillCoolingTimeIE");
				StopCoroutine("PlaySkill");
                StartCoroutine("PlaySkill");

				ResetSkillCoolingTime();

				return true;
			}
			else
			{
				Debug.Log("技能未冷却 curtime: " + curSkillTime);
			}

			return false;
		}

		/// <summary>
		/// 技能内容
		/// </summary>
		/// <returns>The skill.</returns>
		private IEnumerator PlaySkill()
		{
            // When the controller's current role differs from the model's selected role, the level
            // is forced to 4 instead of using the configured count.
            if (RoleController.Instance.CurRoleId != Singleton<RoleModel>.Instance.CurRoleId)
            {
				skillLevel = 4;
            }
			else
			{
				skillLevel = ContextMgr.Instance.Role.SkillCount;
			}
			// Both leading arguments scale with the level. For example, level 2 gives 0.2 + 0.3*2
			// = 0.8 and 4 + 2 = 6.
			KillHelperCheck.Instance.KillHelperTrriger(0.2f + 0.3f * skillLevel, 4 + skillLevel, new Vector3(0.3f, 4f, 4f), true, false, true);

			// One dash per level, spaced 0.3 s apart. Each dash effect drifts (3,1,0) locally over
			// 0.3 s and is despawned at that same moment.
			for (int i = 0; i < skillLevel; i++)
			{
				Transform dashPs = psSp.Spawn("JN_bisha_fenxing");
				dashPs.SetParent(transform);
				dashPs.localPosition = new Vector3(0, 0, 0);
				StartCoroutine(DespawnPSIE(dashPs, 0.3f));

				dashPs.DOBlendableLocalMoveBy(new Vector3(3, 1, 0), 0.3f).OnComplete(() =>
				{
                    // RoleList is indexed by CurRoleId - 1, so role ids are 1-based.
                    Transform fly = psSp.Spawn(Singleton<RoleModel>.Instance.RoleList[RoleController.Instance.CurRoleId - 1].SkillEffectName);
					fly.SetParent(transform);
					fly.localPosition = new Vector3(4.5f, 1, 0);
					// Detaching after placing it at local (4.5,1,0) leaves the effect fixed in the
					// world while the role moves on. Five items with id 4000 are dropped just
					// behind and below it.
					fly.SetParent(null);
					StartCoroutine(DespawnPSIE(fly, 4));
					DropItemMgr.Instance.DropItem_specifyItems(fly.position - new Vector3(2, 0.5f), new int[] { 4000, 4000, 4000, 4000, 4000 });
				});
					
				yield return new WaitForSeconds(0.3f);
			}

			yield break;
		}
			
		IEnumerator DespawnPSIE(Transform psTran, float delay = 0.5f)
		{
			yield return new WaitForSeconds(delay);

			// The IsSpawned check skips transforms already returned to the pool. Reparenting under
			// this object before the despawn undoes the earlier SetParent(null).
			if (psSp.IsSpawned(psTran))
			{
				psTran.SetParent(transform);
				psSp.Despawn(psTran);
			}

			yield break;
		}

		/// <summary>
		/// 首次技能冷却
		/// </summary>
		/// <returns>The cooling time I.</returns>
		IEnumerator FirstCoolingTimeIE()
		{
			// Time is added before the pause loop, so a paused game holds the count where it is
			// without losing steps.
			while (curSkillTime < 1f)
			{
				yield return new WaitForFixedUpdate();
				curSkillTime += Time.fixedDeltaTime;
				while (GameInfo.Instance.IsPause)
				{
					yield return new WaitForFixedUpdate();
				}
			}

			skillEnabled = true;
			Debug.Log("角色技能冷却");

			yield break;
		}

		/// <summary>
		/// 技能再次冷却
		/// </summary>
		/// <returns>The cooling time I.</returns>
		IEnumerator SkillCoolingTimeIE()
		{
			// Works the same way as the first cooldown but targets skillCoolingTime. It is
			// restarted from zero by ResetSkillCoolingTime.
			while (curSkillTime < skillCoolingTime)
			{
				yield return new WaitForFixedUpdate();
				curSkillTime += Time.fixedDeltaTime;
				while (GameInfo.Instance.IsPause)
				{
					yield return new WaitForFixedUpdate();
				}
			}

			skillEnabled = true;
			Debug.Log("角色技能冷却");

			yield break;
		}

		public void PlayHongHuang(bool whitparticle = true)
		{
			// Uses fixed kill-trigger arguments. The particle can be suppressed with whitparticle
			// = false.
			KillHelperCheck.Instance.KillHelperTrriger(0.8f, 6, new Vector3(0.3f, 2.8f, 2.8f), false, false, true);

			if (whitparticle)
			{
				RoleController.Instance.rolePartical.PlayHonghuangParticle();
			}
		}

		/// <summary>
		/// Works the same as PlayLeidian, including UI id 4205, but toggles IsPegtopKill. The start
		/// action enlarges the normal kill collider with custom center/size vectors; the end action
		/// restores the default.
		/// </summary>
		public void PlayPegtopKill(float duration = 10)
		{
			if (PegtopKillIE == null)
			{
				PegtopKillIE = GameInfo.Instance.gameObject.AddComponent<IEnumeratorUtil>();
			}

			GameUIControl.Instance.AddDuration(4205, duration);

			PegtopKillIE.StartUtilCoroutine(
				duration, 0f, () =>
					{
						GameInfo.Instance.RoleInfo.IsPegtopKill = true;
						RoleController.Instance.rolePartical.PlayLeidianParticle(true);

						RoleController.Instance.animatorManager.ResetAttackState();
						RoleController.Instance.animatorManager.LeidianActivate();
						MonsterCheck.Instance.ResetNormalKillColCheck(new Vector3(2.8f, -0.77f, 0f), new Vector3(5.6f, 1.516f, 0.4f));
					},
				null,
				() =>
					{
						GameInfo.Instance.RoleInfo.IsPegtopKill = false;
						RoleController.Instance.rolePartical.PlayLeidianParticle(false);

						RoleController.Instance.animatorManager.ResetAttackState();

						MonsterCheck.Instance.ResetNormalKillColCheck();
					},
				false, false
			);
		}

		public void PlayLeidian(float duration = 10)
		{
			if (LeidianIE == null)
			{
				LeidianIE = GameInfo.Instance.gameObject.AddComponent<IEnumeratorUtil>();
			}

			GameUIControl.Instance.AddDuration(4205, duration);

			LeidianIE.StartUtilCoroutine(
				duration, 0f, () =>
					{
						GameInfo.Instance.RoleInfo.IsLeidianFuti = true;
						RoleController.Instance.rolePartical.PlayLeidianParticle(true);

						RoleController.Instance.animatorManager.ResetAttackState();
						RoleController.Instance.animatorManager.LeidianActivate();
						MonsterCheck.Instance.ResetNormalKillColCheck(new Vector3(2.8f, -0.77f, 0f), new Vector3(5.6f, 1.516f, 0.4f));
					},
				null,
				() =>
					{
						GameInfo.Instance.RoleInfo.IsLeidianFuti = false;
						RoleController.Instance.rolePartical.PlayLeidianParticle(false);

						RoleController.Instance.animatorManager.ResetAttackState();

						MonsterCheck.Instance.ResetNormalKillColCheck();
					},
				false, false
			);
		}

		public void LiedianAttackEffect()
		{
			// The flying effect moves (3,0.4,0) over 0.3 s. When it arrives, an explosion is
			// spawned at local (4.5,0.4,0), detached, and despawned after the default 0.5 s.
			Transform fly = psSp.Spawn("JN_leidi_feixing");
			fly.SetParent(transform);
			fly.localPosition = Vector3.zero;
			StartCoroutine(DespawnPSIE(fly, 0.3f));

			fly.DOBlendableLocalMoveBy(new Vector3(3, 0.4f, 0), 0.3f).OnComplete(() =>
			{
				Transform boomPs = psSp.Spawn("JN_leidi_baoza");
				boomPs.SetParent(transform);
				boomPs.localPosition = new Vector3(4.5f, 0.4f, 0);
				boomPs.SetParent(null);
				StartCoroutine(DespawnPSIE(boomPs));
			});
		}

		public void PlayTianshen(float duration = 10)
		{
			if (TianshenIE == null)
			{
				TianshenIE = gameObject.AddComponent<IEnumeratorUtil>();
			}

			GameUIControl.Instance.AddDuration(4206, duration);

			TianshenIE.StartUtilCoroutine(
				duration, 0f, () =>
					{
						GameInfo.Instance.RoleInfo.IsTianshenFuti = true;
						RoleController.Instance.rolePartical.PlayTianshenParticle(true);
					},
				null,
				() =>
					{
						GameInfo.Instance.RoleInfo.IsTianshenFuti = false;
						RoleController.Instance.rolePartical.PlayTianshenParticle(false);
					},
				false, false
			);
		}

		/// <summary>
		/// Unlike the other timed effects, no UI duration is added. The persistent kill trigger
		/// stays active until the end action calls KillHelperCheck.Reset.
		/// </summary>
		public void PlayBeikeng(float duration = 10)
		{
			if (BeikengIE == null)
			{
				BeikengIE = gameObject.AddComponent<IEnumeratorUtil>();
			}

			BeikengIE.StartUtilCoroutine(
				duration, 0f, () =>
					{
						RoleController.Instance.rolePartical.FlyParticle(true);

						KillHelperCheck.Instance.PersistentKillTrriger(1.5f, new Vector3(0.3f, 2.8f, 2.8f), true);
					},
				null,
				() =>
					{
						RoleController.Instance.rolePartical.FlyParticle(false);

						KillHelperCheck.Instance.Reset();
					},
				true, false
			);
		}

		public void PlayFullPower(float duration = 10)
		{
			if (FullPowerIE == null)
			{
				FullPowerIE = gameObject.AddComponent<IEnumeratorUtil>();
			}

			GameUIControl.Instance.AddDuration(4204, duration);
			FullPowerIE.StartUtilCoroutine(
				duration, 0f, () =>
					{
						HpController.Instance.SetAwakeHold(true);
					},
				null,
				() =>
					{
						HpController.Instance.SetAwakeHold(false);
					},
				true, false
			);
		}

		public void PlayDistanceBeikeng(float distance, Action callback = null)
		{
			// Starts the same visuals and kill trigger as PlayBeikeng, but ends by distance
			// instead of time.
			RoleController.Instance.rolePartical.FlyParticle(true);
			KillHelperCheck.Instance.PersistentKillTrriger(1.5f, new Vector3(0.3f, 2.8f, 2.8f), true);

			disBeikengCallback = callback;
			totalBeikengDis = distance;
			startBeikengDis = GameInfo.Instance.Distance;
			// Removing before adding keeps a single subscription when this is called repeatedly. A
			// new call also replaces the callback and restarts the distance from the current
			// position.
			GameInfo.Instance.DistanceChangeEvent -= CheckBeikengDistance;
			GameInfo.Instance.DistanceChangeEvent += CheckBeikengDistance;
		}

		void CheckBeikengDistance(float dis)
		{
			// For example, starting at 300 with a total of 1000 ends the effect when the distance
			// reaches 1300. The handler unsubscribes itself after running the callback.
			if (dis - startBeikengDis >= totalBeikengDis)
			{
				// 达到距离使用技能
				RoleController.Instance.rolePartical.FlyParticle(false);

				KillHelperCheck.Instance.Reset();

				if (disBeikengCallback != null)
				{
					disBeikengCallback();
				}

				GameInfo.Instance.DistanceChangeEvent -= CheckBeikengDistance;
			}
		}

		/// <summary>
		/// 开始就触发
		/// </summary>
		/// <returns>The start game beikeng.</returns>
		public bool CheckStartGameBeikeng()
		{
			// Only applies to non-common fight types that have the Beiken_start bonus. The speed
			// is saved into tmpRunSpeed and multiplied by 1.2 (10 becomes 12), then restored when
			// the 1000 m callback runs.
			if(GlobalVarMgr.CurFightType == FightType.common)
			{
				return false;
			}

			if(!GameInfo.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Beiken_start))
			{
				return false;
			}

			// 增加背靠距离1000m，速度增加1.2
			GameInfo.Instance.tmpRunSpeed = GameInfo.Instance.curRunSpeed;
			GameInfo.Instance.curRunSpeed *= 1.2f;

			PlayDistanceBeikeng(1000, () =>
				{
					// 背靠技能完成，将速度还原
					GameInfo.Instance.curRunSpeed = GameInfo.Instance.tmpRunSpeed;
				});

			return true;
		}

		/// <summary>
		/// 死亡就触发
		/// </summary>
		/// <returns>The death beikeng.</returns>
		public bool CheckDeathBeikeng()
		{
			if(GlobalVarMgr.CurFightType == FightType.common)
			{
				return false;
			}

			// Refuses when the bonus is absent or the effect already ran this Init, and clears any
			// pending distance callback in that case.
			if(!GameInfo.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Beiken_die) || deathBeikengPlayed)
			{
				disBeikengCallback = null;
				return false;
			}

			deathBeikengPlayed = true;

			// 增加背靠距离1000m，速度增加1.2
			GameInfo.Instance.tmpRunSpeed = GameInfo.Instance.curRunSpeed;
			GameInfo.Instance.curRunSpeed *= 1.2f;

			// Revives the role first, then runs the effect. After 1000 m the speed is restored,
			// the role is marked dying and the result screen is shown.
			GameController.Instance.Reborn();

			ChangeToCheck.Instance.StartWave(ChangeToCheck.ChangeType.ToSliver);

			PlayDistanceBeikeng(1000, () =>
				{
					// 背靠技能完成，将速度还原
					GameInfo.Instance.curRunSpeed = GameInfo.Instance.tmpRunSpeed;
					RoleController.Instance.isDying = true;

					GameUIControl.Instance.SwitchToShowResult();	
				});

			return true;
		}

		#region 空间抬升触碰道具 并加血
		public void CreateRewardSpaceTriggerProp()
		{
			// The items pool is looked up lazily on first use.
			if(itemsSp == null)
			{
				itemsSp = PoolManager.Pools["ItemsPool"];
			}
				
			Transform spaceTriggerProp = itemsSp.Spawn("RewardSpaceTriggerProp");

			if(spaceTriggerProp != null)
			{
				spaceTriggerProp.GetComponent<ItemBase>().Init();
				// 创建
				CreateProp(spaceTriggerProp);
			}
			else
			{
				Debug.LogError("can not spawn prop : \"RewardSpaceTriggerProp\"");
			}
		}

		private void CreateProp(Transform prop)
		{
			prop.gameObject.SetActive(true);
			// The prop starts 5 units above the role. Its offset then tweens to (1.8,2.2) over 1 s
			// and to (0.05,0.4) over 2.5 s.
			prop.position = RoleController.Instance.transform.position + new Vector3(0f, 5f);

			Transform role = RoleController.Instance.transform;
			Vector3 offset = prop.position - role.position;
			float oriY = role.position.y;
			Sequence seq = DOTween.Sequence();
			seq.Append(DOTween.To(() => offset, x => offset = x, new Vector3(1.8f, 2.2f), 1f));
			seq.Append(DOTween.To(() => offset, x => offset = x, new Vector3(0.05f, 0.4f), 2.5f));
			seq.OnUpdate(() =>
				{
					// X and z follow the role directly. Y follows oriY, which is lerped toward the
					// role's height by a factor of deltaTime each frame, so vertical jumps are
					// trailed smoothly instead of copied.
					prop.position = new Vector3(role.position.x + offset.x, oriY + offset.y, role.position.z + offset.z);
					oriY = Mathf.Lerp(oriY, role.position.y, 1f * Time.deltaTime);
				});
			seq.OnComplete(() =>
				{
					PropStopMove(prop);
				});
		}

		private void PropStopMove(Transform prop)
		{
			// The prop is only hidden here, not despawned.
			prop.gameObject.SetActive(false);
		}
		#endregion

		#region 角色技能形态切换
		public void ChangeToOtherRole(ChangeRoleName roleName, float duration = 5)
		{
			// Set before the coroutine starts. If an earlier transformation ends later, its end
			// action sees a different curChangeName and skips ResetRole.
			curChangeName = roleName;

			if (ChangeRoleIE == null)
			{
				ChangeRoleIE = gameObject.AddComponent<IEnumeratorUtil>();
			}

			ChangeRole(roleName, duration);
		}

		private void ChangeRole(ChangeRoleName roleName, float duration)
		{
			ChangeRoleIE.StartUtilCoroutine(
				duration, 0f, () =>
					{
						// 增加职业2加成系数
						GameInfo.Instance.PropertyAdd.AddPropertyVar(Singleton<RoleModel>.Instance.GetGift2ByRoleId((int)roleName), 1);
						RoleController.Instance.ChangeRole((int)roleName);
					},
				null,
				() =>
					{
						// 移除职业2加成系数
						GameInfo.Instance.PropertyAdd.AddPropertyVar(Singleton<RoleModel>.Instance.GetGift2ByRoleId((int)roleName), -1);

						if (curChangeName == roleName)
						{
							RoleController.Instance.ResetRole();
						}
					},
				true, false
			);
		}
		#endregion

		#region 踩怪回血

		public void TreadMonsRecoverHpCheck()
		{
			// recoverHpEnabled starts false and only becomes true after ResetRecoverHpCool's 120 s
			// period ends, so ResetRecoverHpCool must be called once before any heal can occur.
			if (!recoverHpEnabled)
			{
				return;
			}

			float recoverHpPos = GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Playing_hp_tread);
			// The chance is the percent bonus plus 0.2 when the add20 bonus is on. For example,
			// 0.1 + 0.2 = 0.3 gives +1 HP whenever the roll is at most 0.3.
			recoverHpPos += GameInfo.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Playing_hp_tread_add20) ? 0.2f : 0f;

			if (recoverHpPos <= 0)
			{
				return;
			}

			float flag = UnityEngine.Random.Range(0, 1.0f);
			if (flag <= recoverHpPos)
			{
				GameInfo.Instance.RoleInfo.CurHp += 1;
			}

			Debug.Log("踩怪加血  概率：" + recoverHpPos + " flag : " + flag);

			// The cooldown restarts after every roll, whether or not it healed.
			recoverHpEnabled = false;
			ResetRecoverHpCool();
		}

		public void ResetRecoverHpCool()
		{
			if (recoverHpIE == null)
			{
				recoverHpIE = gameObject.AddComponent<IEnumeratorUtil>();
			}

			recoverHpIE.StartUtilCoroutine(
				120f, 0f, null, null, () =>
					{
						Debug.Log("踩怪加血 已冷却");

						recoverHpEnabled = true;
					},
				false, false);
		}
		#endregion
	}
}
