/*
 * Records progress for daily tasks and achievements in stored public-info tables, and moves
 * matching entries from not finished to finished but unclaimed. Each Check overload updates a
 * stored counter for its type. IsAddNum decides whether the reported amount is added to the
 * counter or treated as a new reading that replaces it only when higher. The counter is saved only
 * when it changed. Check then calls the matching Update...CurState method. That method rereads the
 * counter, gathers the config rows of that type, and promotes each row still in NotFinish whose
 * targetNum the counter has reached; rows in other states are left as they are.
 */
using System.Collections.Generic;
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class AchievementCheckManager:MonoSingletonBase<AchievementCheckManager>
    {
        /// <summary>
        /// Static, so every instance shares this one handler slot, which uses the delegate type
        /// declared at the end of the class.
        /// </summary>
        public static AchievementChangeHandler AchievementChange;

        public override void Init()
        {
        }

        void Start()
        {
            // Keeps the manager's object alive across scene loads, so the singleton instance
            // survives a scene change.
            DontDestroyOnLoad(transform.gameObject);
        }
        
        /// <summary>
        /// Returns false only for the two daily task types whose amount is a fresh reading to
        /// compare against the stored value; every other type accumulates.
        /// </summary>
        public bool IsAddNum(EveryDayTaskType type)
        {
            switch (type)
            {
                case EveryDayTaskType.DanJuJinBi:
                case EveryDayTaskType.DanJuJiFen:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns false for four achievement types whose amount is a fresh reading, such as a
        /// level reached; all others accumulate.
        /// </summary>
        public bool IsAddNum(AchievementType type)
        {
            switch (type)
            {
                case AchievementType.ZhangHaoShengJiDao:
                case AchievementType.DanJuJinBi:
                case AchievementType.DanJuJiFen:
                case AchievementType.JueSeShengJiDao:
                    return false;
                default:
                    return true;
            }
        }

        //num 本次增加的数量
        public void Check(EveryDayTaskType type, int num)
        {
            //改pubinfo里的 EveryDayTaskCurNum
            Dictionary<int, string> everyDayTaskTypeCurNumDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskTypeCurNum");
            // The stored dictionary is keyed by the enum's integer value and must already hold an
            // entry for it, or the indexer throws KeyNotFoundException.
            int key = (int) type;
            int curNum = everyDayTaskTypeCurNumDict[key].ToInt();
            bool isUpdateEveryDayTaskTypeCurNum = true;
            // Example: the stored value is 3 and num is 2, so 5 is saved. When num is 0 nothing is
            // saved, but the task states are still re-evaluated below.
            if (IsAddNum(type))//int累加
            {
                curNum += num;
                if (num == 0)
                {
                    isUpdateEveryDayTaskTypeCurNum = false;
                }
            }
            else //int对比大小, 不会倒着卡, num是新值
            {
                // Example: the stored value is 120. A reading of 90 leaves it at 120 and nothing
                // is saved; a reading of 150 saves 150.
                if (num > curNum)
                {
                    curNum = num;
                }
                else
                {
                    isUpdateEveryDayTaskTypeCurNum = false;
                }
            }
            if (isUpdateEveryDayTaskTypeCurNum)
            {
                Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskTypeCurNum" , key , curNum.ToString());
            }
            
            //只改 EveryDayTaskType为 type 的任务的state
            UpdateEveryDayTaskCurState(type);
        }

        public void UpdateEveryDayTaskCurState(EveryDayTaskType type)
        {
            // Rereads the counter from storage rather than taking it as a parameter, so it sees
            // the value Check just saved and can also be called on its own.
            Dictionary<int, string> everyDayTaskTypeCurNumDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskTypeCurNum");
            int key = (int) type;
            int curNum = everyDayTaskTypeCurNumDict[key].ToInt();
            // 从pubinfodb zhogn拿出 原state配置, 用card去查type, 得到
            Dictionary<int, string> everyDayTaskCurStateDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskCurState");
            // 每日任务Task配置表
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic("EveryDayTask");
            // Collects every EveryDayTask config row whose type column equals this type.
            List<Dictionary<string, string>> cost = new List<Dictionary<string, string>>();
            foreach (Dictionary<string, string> item in configDic.Values)
            {
                int key2 = item["type"].ToInt();
                if (key2 == (int) type)
                {
                    cost.Add(item);
                }
            }

            foreach (Dictionary<string, string> cardInfo in cost)
            {
                int id = cardInfo["Id"].ToInt();
                // Each matching task Id must have a state entry, or the lookup throws.
                int eveyDayTaskState = everyDayTaskCurStateDict[id].ToInt();
                if (eveyDayTaskState == (int)EveryDayTaskState.NotFinish)
                {
                    int targetNum = configDic[id]["targetNum"].ToInt();
                    // Example: rows with targets 5 and 10 and a counter of 7. Only the first is
                    // promoted; the second stays NotFinish until the counter reaches 10.
                    if (curNum >= targetNum)
                    {
                        Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskCurState", id, ((int)EveryDayTaskState.FinishNotGeted).ToString());
                    }
                }
            }
        }
        
        /// <summary>
        /// Same rules as the daily task overload, but applied to the AchievementTypeCurNum table
        /// and the achievement IsAddNum list.
        /// </summary>
        public void Check(AchievementType type, int num)
        {
            //改pubinfo里的 AchievemenTypetCurNum
            Dictionary<int, string> achievementTypeCurNumDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("AchievementTypeCurNum");
            int key = (int) type;
            int curNum = achievementTypeCurNumDict[key].ToInt();
            bool isUpdateAchievementTypeCurNum = true;
            if (IsAddNum(type))//int累加
            {
                curNum += num;
                if (num == 0)
                {
                    isUpdateAchievementTypeCurNum = false;
                }
            }
            else //int对比大小, 不会倒着卡
            {
                if (num > curNum)
                {
                    curNum = num;
                }
                else
                {
                    isUpdateAchievementTypeCurNum = false;
                }
            }
            if (isUpdateAchievementTypeCurNum)
            {
                Singleton<DBMgr>.Instance.SavePublicInfo("AchievementTypeCurNum" , key , curNum.ToString());
            }
            //只改 AchievementType为 type 的成就的state
            UpdateAchievementCurState(type);
        }
        /// <summary>
        /// Promotes each unfinished row of the Achievement config whose target the type's counter
        /// has reached, using the AchievementCurState table.
        /// </summary>
        public void UpdateAchievementCurState(AchievementType type)
        {
            Dictionary<int, string> achievementTypeCurNumDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("AchievementTypeCurNum");
            int key = (int) type;
            int curNum = achievementTypeCurNumDict[key].ToInt();
            
            // 从pubinfodb zhogn拿出 原state配置, 用card去查type, 得到
            Dictionary<int, string> achievementCurStateDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("AchievementCurState");
            // 成就配置表
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic("Achievement");
            List<Dictionary<string, string>> cost = new List<Dictionary<string, string>>();
            foreach (Dictionary<string, string> item in configDic.Values)
            {
                int key2 = item["type"].ToInt();
                if (key2 == (int) type)
                {
                    cost.Add(item);
                }
            }

            foreach (Dictionary<string, string> cardInfo in cost)
            {
                int id = cardInfo["Id"].ToInt();
                int achievementState = achievementCurStateDict[id].ToInt();
                if (achievementState == (int)AchievementState.NotFinish)
                {
                    int targetNum = configDic[id]["targetNum"].ToInt();
                    if (curNum >= targetNum)
                    {
                        Singleton<DBMgr>.Instance.SavePublicInfo("AchievementCurState", id, ((int)AchievementState.FinishNotGeted).ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Handler signature for AchievementChange, taking a single count.
        /// </summary>
        public delegate void AchievementChangeHandler(int count);

    }
}
