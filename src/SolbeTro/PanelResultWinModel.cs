/*
 * Computes one run's end-of-run results and applies them. ResultInfo.LoadInfo gathers percentage
 * bonuses from several singleton models and combines them with the run counters in GameInfo to
 * fill score, gold, experience, honor and a ranking rate. Three public entry points call LoadInfo,
 * each for a different mode. The win path builds a per-source breakdown, splices the player's
 * stored best into a leaderboard via SetListPlayer, saves a new level best and grants gold; the
 * endless path packs value/percent pairs and updates stored records, experience and items; the
 * FindGem path only runs checks. Each entry point reports the run to AchievementCheckManager once
 * the results are known, and ResultWinPlayerInfo is one leaderboard row.
 */
using UnityEngine;
using CustomET;
using System;
using System.Collections.Generic;

namespace SolbeTro
{
	/// <summary>
	/// Holds one run's computed results in public fields for display code to read after a
	/// LoadInfoFor call; each call overwrites them.
	/// </summary>
	public class ResultInfo
	{
		/// <summary>
		/// Zero-based row of the player's entry in listPlayer after SetListPlayer, or the source
		/// list count when the player is not placed; 11 before the first call.
		/// </summary>
		public int bestRanking = 11;
		public int bestScore;
		public int score;


		/// <summary>
		/// Sum of the score bonus fractions from all five sources; score is multiplied by (1 +
		/// scorePercent).
		/// </summary>
		public float scorePercent;
		/// <summary>
		/// Distance truncated to an int; it feeds the experience formula and the endless distance
		/// record.
		/// </summary>
		public int metre;
		public int gold;
		public float goldPercent;
		public int exp;
		public float expPercent;
		public int honor;
		public float honorPercent;

		/// <summary>
		/// The five plus fields are the additive score components that LoadInfo sums before
		/// applying the percent multiplier.
		/// </summary>
		public float plusPickup;
		public float plusKill;
		public float plusMission;
		public float plusDress;
		public float plusPartner;

		/// <summary>
		/// Win breakdown in the order pickup, kill, mission, dress, partner, each truncated to a
		/// whole number.
		/// </summary>
		public System.Collections.Generic.List<float> listPlusWin = new System.Collections.Generic.List<float>();
		/// <summary>
		/// Leaderboard rows shown after a win; SetListPlayer replaces this list object rather than
		/// refilling it.
		/// </summary>
		public List<ResultWinPlayerInfo> listPlayer = new List<ResultWinPlayerInfo>();

		/// <summary>
		/// Endless results as five [value, percent] pairs: score, distance, gold, exp, honor; the
		/// distance pair's percent is always 0.
		/// </summary>
		public System.Collections.Generic.List<System.Collections.Generic.List<float>> listPlusEndless = new System.Collections.Generic.List<System.Collections.Generic.List<float>> ();

		public float rankingPercent;//当前积分排行率

		/// <summary>
		/// Largest perfect-defeat count reported by MissionCheck, compared against the stored
		/// endless record.
		/// </summary>
		public int maxPerfect;

		public ResultInfo ()
		{

		}

		/// <summary>
		/// Shared calculation for all modes; it reads global game state and writes the score,
		/// reward, percent and ranking-rate fields, but stores nothing itself, so each caller
		/// decides what to persist.
		/// </summary>
		void LoadInfo ()
		{

			// Each model returns bonuses keyed by property id, using the keys named in the inline
			// comments; account skill bonuses feed only score, gold and exp, and honor ignores
			// them.
			Dictionary<int, float> dataRole = Singleton<RoleModel>.Instance.GetPropertyAdd ();

			Dictionary<int, float> dataDress = Singleton<DressModel>.Instance.GetPropertyAdd ();
			Dictionary<int, float> dataPartner = Singleton<PartnerModel>.Instance.GetPropertyAdd ();
			Dictionary<int, float> dataProp = Singleton<OpenPropModel>.Instance.GetPropertyAdd ();
			Dictionary<int, float> dataAccount = Singleton<AccountSkillModel>.Instance.GetPropertyAdd ();



			//得分 1
			float scoreRole = getDictionaryNum (dataRole, 1) / 100f;
			// Percent-type bonuses are stored as whole percents and divided by 100, so a stored 15
			// becomes 0.15.
			float scoreDress = getDictionaryNum (dataDress, 1) / 100f;
			float scorePartner = getDictionaryNum (dataPartner, 1) / 100f;

			//金币 2
			float goldRole = getDictionaryNum (dataRole, 2) / 100f;
			float goldDress = getDictionaryNum (dataDress, 2) / 100f;
			float goldPartner = getDictionaryNum (dataPartner, 2) / 100f;
			float goldProp = getDictionaryNum (dataProp, 2) / 100f;

			//经验 3
			float expRole = getDictionaryNum (dataRole, 3) / 100f;
			float expDress = getDictionaryNum (dataDress, 3) / 100f;
			float expPartner = getDictionaryNum (dataPartner, 3) / 100f;

			//灵镜 4
			float hornorRole = getDictionaryNum (dataRole, 4) / 100f;
			float hornorDress = getDictionaryNum (dataDress, 4) / 100f;
			float hornorPartner = getDictionaryNum (dataPartner, 4) / 100f;

			//杀怪 6
			float killRole = getDictionaryNum (dataRole, 6);
			// Kill, defeat and boss bonuses are not divided by 100, because they are points per
			// counted event, multiplied by the run counters below.
			float killDress = getDictionaryNum (dataDress, 6);
			float killPartner = getDictionaryNum (dataPartner, 6);

			//秒杀 8
			float defeatRole = getDictionaryNum (dataRole, 8);
			float defeatDress = getDictionaryNum (dataDress, 8);
			float defeatPartner = getDictionaryNum (dataPartner, 8);

			//boss 10
			float bossRole = getDictionaryNum (dataRole, 10);
			float bossDress = getDictionaryNum (dataDress, 10);
			float bossPartner = getDictionaryNum (dataPartner, 10);

			//道具
			float scoreProp = getDictionaryNum (dataProp, 1) / 100f;
			float expProp = getDictionaryNum (dataProp, 3) / 100f;
			float hornorProp = getDictionaryNum (dataProp, 4) / 100f;


			// Role and dress per-event points are pooled for plusDress; the partner's are kept
			// apart for plusPartner.
			float plusTreadScore = killRole + killDress;
			float plusDefeatScore = defeatRole + defeatDress;
			float plusBreakScore = bossRole + bossDress;

			//最终结算
			scorePercent = scoreRole + scoreDress + scorePartner + scoreProp + getDictionaryNum (dataAccount, 1) / 100f;	
			// Pickup and kill scores come straight from the run's AccountCheck counters.
			plusPickup = MonoSingletonBase<GameInfo>.Instance.AccountCheck.PickupScore;
			//加上怪物击杀数量
			plusKill = MonoSingletonBase<GameInfo>.Instance.AccountCheck.KillMonsScore; 	
			//加上任务完成的数量
			if (GlobalVarMgr.CurFightType == FightType.common) {
				// Mission score is granted only in the common fight type when the mission was
				// finished; every other case leaves it at 0.
				if (GameUIControl.Instance.info.isFinishMission) {
					plusMission = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.TaskScore;
				} else {
					plusMission = 0;
				}
			} else {
				plusMission = 0;
			}
			// Example: pickup 500, kill 300 and 10 treads at 5 points, with scoreRole+scoreDress
			// at 0.2, give (500+300+50)*0.2 = 170. scoreRole and scoreDress therefore count both
			// here and inside scorePercent.
			plusDress = (plusPickup + plusKill + MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts * plusTreadScore
			+ MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatCounts * plusDefeatScore
			+ MonoSingletonBase<GameInfo>.Instance.MissionCheck.BreakSnowmanCounts * plusBreakScore)
			* (scoreRole + scoreDress);

			// Same form as plusDress, but with the partner's per-event points and only
			// scorePartner as the multiplier.
			plusPartner = (plusPickup + plusKill + MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts * killPartner
			+ MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatCounts * defeatPartner
			+ MonoSingletonBase<GameInfo>.Instance.MissionCheck.BreakSnowmanCounts * bossPartner)
			* scorePartner;	

			// Example: components 500+300+200+170+20 = 1190 with scorePercent 0.25 give 1487.5,
			// truncated to 1487.
			score = (int)((plusPickup + plusKill + plusMission + plusDress + plusPartner) * (1 + scorePercent));

			//最终分值乘算

			goldPercent = goldRole + goldDress + goldPartner + goldProp + getDictionaryNum (dataAccount, 2) / 100f;
			// Example: CurCoin 200 with goldPercent 0.15 gives 230; the cast drops any fraction.
			gold = (int)(MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin * (1 + goldPercent));


			metre = (int)MonoSingletonBase<GameInfo>.Instance.Distance;

			expPercent = expRole + expDress + expPartner + expProp + getDictionaryNum (dataAccount, 3) / 100f;
			// metre/10 is integer division: 1234 m gives 123 + 10 = 133, and with a 0.2 bonus that
			// is 159.6, stored as 159. A run of 0 m still yields the base 10 before the
			// multiplier.
			exp = (int)((metre / 10 + 10) * (1 + expPercent));

			honorPercent = hornorRole + hornorDress + hornorPartner + hornorProp;
			// Uses the final score, so honor reflects every score bonus: score 2550 gives 25 + 10
			// = 35, times 1.1 is 38.5, stored as 38.
			honor = (int)((score / 100 + 10) * (1 + honorPercent));

			//计算当前排名率
			// 玩家角色的开始竞速界面的积分排行率初始为32%，其中0.1%代表200积分
			if (score <= 10000) {
				rankingPercent=0.32f;
			}else {
				// Example: score 30001 gives 0.32 + 20000/2000/100 = 0.42; the rate reaches 0.98
				// at score 142001 and is held there above it.
				rankingPercent=0.32f+(score-10000-1)/2000f/100f;
				if (rankingPercent>0.98f) {
					rankingPercent=0.98f;
				}
			}

			maxPerfect = MonoSingletonBase<GameInfo>.Instance.MissionCheck.MaxPerfectDefeatCounts;

			ResetOpenPropPropertyAdd ();
		}

		void ResetOpenPropPropertyAdd(){
		
		}

		/// <summary>
		/// Win-mode flow, where order matters. LoadInfo fills score and gold, then SetListPlayer
		/// loads bestScore from storage and builds listPlayer. Only after that can the guide
		/// adjustment read listPlayer[0] and the best-score comparison use the stored value.
		/// </summary>
		public void LoadInfoForWin ()
		{
			LoadInfo ();
         

			listPlusWin.Clear ();

			// Ints are stored in a float list, so fractional parts are dropped before display.
			listPlusWin.Add ((int)plusPickup);
			listPlusWin.Add ((int)plusKill);
			listPlusWin.Add ((int)plusMission);
			listPlusWin.Add ((int)plusDress);
			listPlusWin.Add ((int)plusPartner);

	

			SetListPlayer ();
			// Grants the gold total through ItemUtil under item id 1; this path does not grant exp
			// or honor.
			ItemUtil.Add (1, gold);



            //第5关前两关引导 假装冲到金币场第一;

            if (GlobalVarMgr.CurLevel == 5 && !GuideControl.Instance.IsGuideOver
                && Singleton<RoleModel>.Instance.CurRoleId == 5 && Singleton<RoleModel>.Instance.GetCurRoleInfo().Level == 30 && score < listPlayer[0].score) {
                // The boosted score is set after the leaderboard was built, so it does not appear
                // in listPlayer. It still reaches the best-score save and the checks below.
                score = listPlayer[0].score + 100;
            }

            //更新排行榜;
            if (score > bestScore) {
				// Compared with the stored best that SetListPlayer loaded, so only a run beating
				// the current level's previous record is saved.
				Singleton<DBMgr>.Instance.SavePublicInfo ("LevelTopScore", GlobalVarMgr.CurLevel, score.ToString ());
			}

			// Daily tasks and achievements receive the same run figures, and ChuangGuan receives 1
			// per call.
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.ShouJiJinBi, gold);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.XiaoMeiShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.XiaoMeiEMoShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.XiaoMeiBingXueXiong, MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBossCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.DanJuJiFen, score);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.JueSeJiNeng, MonoSingletonBase<GameInfo>.Instance.MissionCheck.SkillUseCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.WanMeiJiBai, MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.ChuangGuan, 1);

			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.ShouJiJinBi, gold);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.ShouJiJiFen, score);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoMeiShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoEMoMeiShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoMeiXianRenZhang, MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillXMJJCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.WanMeiJiBai, MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoMeiBingXueXiong, MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBossCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.DanJuJinBi, gold);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.DanJuJiFen, score);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.JueSeJiNeng, MonoSingletonBase<GameInfo>.Instance.MissionCheck.SkillUseCounts);

		}
		//设置排名
		public void SetListPlayer ()
		{

			// listSource is the leaderboard held by the PanelResultWinModel singleton and must be
			// non-empty, because the check below indexes its last entry.
			List<ResultWinPlayerInfo> listSource = Singleton<PanelResultWinModel>.Instance.listInfo;


			// The stored value is text keyed by level and parsed with ToInt; it is the previous
			// best, not this run's score.
			bestScore = DBMgr.Instance.GetPublicInfoDict ("LevelTopScore") [GlobalVarMgr.CurLevel].ToInt ();


			// The player is placed only if the stored best at least equals the last entry's score;
			// otherwise the source rows are copied unchanged.
			if (bestScore >= listSource [listSource.Count - 1].score) {

				ResultWinPlayerInfo resultInfoPlayer = new ResultWinPlayerInfo ();

				resultInfoPlayer.score = bestScore;
				resultInfoPlayer.name = "<color=#12FF00>我</color>";
				// The player's row borrows the icon of the top source entry.
				resultInfoPlayer.icon = listSource [0].icon;
				resultInfoPlayer.isMe = true;

				List<ResultWinPlayerInfo> listSortNew = new List<ResultWinPlayerInfo> ();


				// Starts at Count as a "not inserted yet" marker that the loop checks.
				bestRanking = listSource.Count;

				for (int i = 0, length = listSource.Count; i < length; i++) {
					// The bestRanking guard makes the insert happen once, before the first row the
					// best score meets or exceeds. Example: scores 900, 700, 500 with best 600
					// insert at index 2, giving 900, 700, me, 500.
					if (bestScore >= listSource [i].score && bestRanking == listSource.Count) {
						bestRanking = i;
						listSortNew.Add (resultInfoPlayer);
						listSortNew.Add (listSource [i]);
					} else {
						listSortNew.Add (listSource [i]);
					}
				}

				// Dropping the last row keeps the list the same length as the source, so the
				// example above ends as 900, 700, me.
				listSortNew.RemoveAt (listSortNew.Count - 1);
				listPlayer.Clear ();
				listPlayer = listSortNew;
			} else {
				// A ranking equal to Count means the player has no row.
				bestRanking = listSource.Count;
				List<ResultWinPlayerInfo> listNews = new List<ResultWinPlayerInfo> ();

				for (int i = 0, length = listSource.Count; i < length; i++) {
					// Copies references, so the rows are shared with listSource.
					listNews.Add (listSource [i]);
				}

				listPlayer.Clear ();
				listPlayer = listNews;
			}
		}

		/// <summary>
		/// Endless-mode flow: computes results, packs them for display, updates the stored endless
		/// records, then grants rewards and runs the checks.
		/// </summary>
		public void LoadInfoForEndless ()
		{
			LoadInfo ();
			//构建用于传输的数据
			System.Collections.Generic.List<float> listScore = new List<float> ();
			// Each pair is [total, bonus fraction] for one result.
			listScore.Add (score);
			listScore.Add (scorePercent);

			System.Collections.Generic.List<float> listMetre = new List<float> ();
			listMetre.Add (metre);
			listMetre.Add (0);

			System.Collections.Generic.List<float> listGold = new List<float> ();
			listGold.Add (gold);
			listGold.Add (goldPercent);

			System.Collections.Generic.List<float> listExp = new List<float> ();
			listExp.Add (exp);
			listExp.Add (expPercent);

			System.Collections.Generic.List<float> listHonor = new List<float> ();
			listHonor.Add (honor);
			listHonor.Add (honorPercent);

			listPlusEndless.Clear ();
			listPlusEndless.Add (listScore);
			listPlusEndless.Add (listMetre);
			listPlusEndless.Add (listGold);
			listPlusEndless.Add (listExp);
			listPlusEndless.Add (listHonor);


			// This local shadows the bestScore field, which this path leaves unchanged. Each
			// record is read, parsed, and overwritten only when the run beats it.
			int bestScore = DBMgr.Instance.GetGameInfo ("HighestWuJinScore").ToInt ();
			if (score > bestScore) {
				Singleton<DBMgr>.Instance.SaveGameInfo ("HighestWuJinScore", score.ToString ());
			}
			int bestMetre = DBMgr.Instance.GetGameInfo ("HighestWuJinDistance").ToInt ();
			if (metre > bestMetre) {
				Singleton<DBMgr>.Instance.SaveGameInfo ("HighestWuJinDistance", metre.ToString ());
			}

			int bestPerfect = DBMgr.Instance.GetGameInfo ("HighestWuJinPerfact").ToInt ();
			if (maxPerfect > bestPerfect) {
				Singleton<DBMgr>.Instance.SaveGameInfo ("HighestWuJinPerfact", maxPerfect.ToString ());
			}

			// Gold is granted under item id 1, as on the win path.
			ItemUtil.Add (1, gold);
			//获得经验值
			int lastExp = DBMgr.Instance.GetGameInfo ("GameExp").ToInt ();
			// Stored exp is read, added to and written back as text, so it accumulates across
			// runs.
			DBMgr.Instance.SaveGameInfo ("GameExp", (exp + lastExp).ToString ());

			// Honor is granted under item id 4, which the win path does not do.
			ItemUtil.Add (4, honor);


			//添加不同模式的成就判定及更新
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.ShouJiJinBi, gold);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.XiaoMeiShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.XiaoMeiEMoShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.XiaoMeiBingXueXiong, MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBossCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.DanJuJiFen, score);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.JueSeJiNeng, MonoSingletonBase<GameInfo>.Instance.MissionCheck.SkillUseCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.WanMeiJiBai, MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatCounts);

			// WuJinMoShi receives 1 per call, in both the daily task and achievement checks.
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.WuJinMoShi, 1);

			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.ShouJiJinBi, gold);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.ShouJiJiFen, score);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoMeiShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoEMoMeiShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoMeiXianRenZhang, MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillXMJJCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.WanMeiJiBai, MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoMeiBingXueXiong, MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBossCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.DanJuJinBi, gold);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.DanJuJiFen, score);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.JueSeJiNeng, MonoSingletonBase<GameInfo>.Instance.MissionCheck.SkillUseCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.WuJinMoShi, 1);

		}

		//寻宝结算数据
		public void LoadInfoForFindGem ()
		{
			// This mode stores no records and grants no items here; it only computes results and
			// reports them to the checks.
			LoadInfo ();


			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.ShouJiJinBi, gold);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.XiaoMeiShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.XiaoMeiEMoShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.XiaoMeiBingXueXiong, MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBossCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.DanJuJiFen, score);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.JueSeJiNeng, MonoSingletonBase<GameInfo>.Instance.MissionCheck.SkillUseCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (EveryDayTaskType.WanMeiJiBai, MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatCounts);

			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.ShouJiJinBi, gold);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.ShouJiJiFen, score);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoMeiShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoEMoMeiShiLaiMu, MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoMeiXianRenZhang, MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillXMJJCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.WanMeiJiBai, MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.XiaoMeiBingXueXiong, MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBossCounts);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.DanJuJinBi, gold);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.DanJuJiFen, score);
			MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.JueSeJiNeng, MonoSingletonBase<GameInfo>.Instance.MissionCheck.SkillUseCounts);
		}

		//欧式获取字典的数值
		float getDictionaryNum(Dictionary<int, float> dic, int key){
		
			// Missing keys yield 0, so an absent bonus adds nothing and leaves a multiplier at 1 +
			// 0.
			return dic.ContainsKey(key) ? dic[key]:0f;
		
		}
	}

	/// <summary>
	/// One leaderboard row; isMe marks the row SetListPlayer inserts for the player, whose name
	/// carries a rich-text colour tag.
	/// </summary>
	public class ResultWinPlayerInfo
	{
		public int score;
		public bool isMe;
		/// <summary>
		/// Empty defaults keep icon and name non-null for rows built without them.
		/// </summary>
		public string icon = string.Empty;
		public string name = string.Empty;

		public ResultWinPlayerInfo ()
		{

		}
	}
}
