/*
 * Prepares saved state before a fight starts, using DBMgr's saved info throughout.
 * DealWithIntoGame first picks a usable role, then settles pre-game props, and finally increments
 * the treasure-hunt counter. Props carry over only in non-common fight types.
 */
using CustomET;
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 进入游戏要处理的
    /// </summary>
    public class IntoGameUtil
    {
        public static void DealWithIntoGame()
        {
            Singleton<RoleModel>.Instance.SelectUsableRole();		
            DealWithOpenProps();
            DealWithIntoWuJin();
            DealWithIntoChuangGuan();
            DealWithIntoFindGem();
        }
        /// <summary>
        /// 处理道具
        /// </summary>
        static void DealWithOpenProps()
        {
			if (GlobalVarMgr.CurFightType != FightType.common)
			{
				Dictionary<int, string> countDic = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropCount");
				Dictionary<int, string> selectedStateDic = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropUISelectedState");
                Dictionary<int, string> gameUsingStateDic = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropGameUsingState");
                // All three prop tables are read with the same key, so every key in the
                // using-state table must also exist in the count table and the selected-state
                // table.
                foreach (int k in gameUsingStateDic.Keys)
				{
					bool gameUsingState = gameUsingStateDic[k].ToBool();
					bool selectedState = selectedStateDic[k].ToBool();
					int count = countDic[k].ToInt();
					//数量大于0就选中,表现为不必再次选择道具,直接使用
					if (count > 0 && selectedState)
					{
						// One prop is used up per game entry; for example, a selected prop with
						// count 3 is saved as 2 and marked as in use.
						Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropCount", k, (count - 1).ToString());
						if (!gameUsingState)
						{
							Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropGameUsingState", k, "true");
						}
                    }
                    //在游戏中使用
					else if (gameUsingState)
					{
						// A prop that is unselected or has none left stops being in use.
						Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropGameUsingState", k, "false");
					}
				}
			}
			//一般模式不带入道具
			else
			{
                // Common mode never carries props, so every in-use flag is cleared.
                Dictionary<int, string> gameUsingStateDic = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropGameUsingState");
                foreach (int k in gameUsingStateDic.Keys)
				{
					bool gameUsingState = gameUsingStateDic[k].ToBool();
					if (gameUsingState)
					{
						Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropGameUsingState", k, "false");
					}
                }
			}
        }

		/// <summary>
		/// 处理进入闯关
		/// </summary>
		static void DealWithIntoChuangGuan()
		{
		}

		/// <summary>
		/// 处理进入无尽
		/// </summary>
		static void DealWithIntoWuJin()
		{
		}

		/// <summary>
		/// 处理进入寻宝
		/// </summary>
		static void DealWithIntoFindGem()
		{
			//寻宝模式中增加钻石收集需求次数
			if (GlobalVarMgr.CurFightType == FightType.findGem)
			{
				// Each entry into treasure-hunt mode adds one; for example, a saved 4 becomes 5.
				int curCount = Singleton<DBMgr>.Instance.GetGameInfo("FindGemCurCount").ToInt();
				Singleton<DBMgr>.Instance.SaveGameInfo("FindGemCurCount", (curCount+1).ToString());
			}
		}
    }
}
