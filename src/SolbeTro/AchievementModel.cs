/*
 * Builds the achievement list shown to the player. Config rows are grouped by type and each group
 * is sorted by Id. Each type then contributes one entry: the first row not yet claimed, or the
 * last row if all are claimed. Item contexts are built from those entries with progress, ratio and
 * colors, then sorted, cut to ten and copied into the registered AchievementContext. Callers
 * include Init, AchievementContext.OnShow and the claim effect in AchievementItemMono, and all of
 * them need ContextMgr.Achievement already set.
 */
using System;
using System.Collections.Generic;
using CustomET;
using DG.Tweening;
using SolbeTro;
using UnityEngine;

namespace SolbeTro
{
public class AchievementModel:Singleton<AchievementModel>
{
    public void Init()
    {
        GetContext();
    }

    public void GetContext()
    {
        //拿出成就配置
        Dictionary<int, Dictionary<string, string>> achievementConfig = Singleton<DBMgr>.Instance.GetConfigDic("Achievement");
        // Maps each type value to its config rows, so every type yields one entry.
        Dictionary<int, List<Dictionary<string, string>>> typeAchievementConfig = new Dictionary<int, List<Dictionary<string, string>>>();
        //拿出成就类型的当前完成度
        Dictionary<int, string> achievementTypeCurNumDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("AchievementTypeCurNum");
        //拿出成就的当前状态
        Dictionary<int, string> achievementCurStateDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("AchievementCurState");

        foreach (Dictionary<string, string> item in achievementConfig.Values)
        {
            int type = item["type"].ToInt();
            if (!typeAchievementConfig.ContainsKey(type))
            {
                typeAchievementConfig[type] = new List<Dictionary<string, string>>();
            }
            typeAchievementConfig[type].Add(item);
        }
        //type内排序
        foreach (List<Dictionary<string, string>> configs in typeAchievementConfig.Values)
        {
            // Sorts the rows in ascending Id order; equal Ids compare as 0.
            configs.Sort(((dic1, dic2) =>
            {
                if (dic2["Id"].ToInt() > dic1["Id"].ToInt())
                {
                    return -1;
                }
                else
                {
                    return dic2["Id"].ToInt() < dic1["Id"].ToInt() ? 1 : 0;
                }
            }));
        }
        //type取还没领取了配置
        Dictionary<int, Dictionary<string, string>> targetAchievements = new Dictionary<int, Dictionary<string, string>>();
        // Example: a type with Ids 1, 2, 3 in the states claimed, unfinished, unfinished yields Id
        // 2. If all three are claimed it yields Id 3, shown as claimed.
        foreach (List<Dictionary<string, string>> configs in typeAchievementConfig.Values)
        {
            for (int i = 0; i < configs.Count; i++)
            {
                Dictionary<string, string> config = configs[i];
                int id = config["Id"].ToInt();
                // Every config Id must have a stored state entry, or the lookup throws.
                AchievementState eveyDayTaskState = (AchievementState) achievementCurStateDict[id].ToInt();
                if (eveyDayTaskState == AchievementState.NotFinish || eveyDayTaskState == AchievementState.FinishNotGeted)
                {
                    targetAchievements[id] = config;
                    break;
                }
                else if (eveyDayTaskState == AchievementState.FinishAndGeted)
                {
                    if (i == configs.Count - 1)
                    {
                        targetAchievements[id] = config;
                        break;
                    }
                }
            }
        }
        //未领取到了的state放在前面
        List<AchievementItemContext> items = new List<AchievementItemContext>();
        foreach (Dictionary<string, string> configInfo in targetAchievements.Values)
        {
            AchievementItemContext item = new AchievementItemContext();
            item.id = configInfo["Id"].ToInt();
            item.missionDesc = configInfo["mission"];
            item.award1 = EveryDayTaskModel.GetAchimentAwardContext(configInfo["rewar_1"], '|');
            item.award2 = EveryDayTaskModel.GetAchimentAwardContext( configInfo["rewar_2"], '|');
            item.tagetNum = configInfo["targetNum"].ToInt();
            // Progress is stored per type, so all rows of one type share this counter.
            item.curNum = achievementTypeCurNumDict[configInfo["type"].ToInt()].ToInt();
            item.achievementState = (AchievementState) achievementCurStateDict[item.id].ToInt();
            item.gotoPage = configInfo["gotoPage"];
            item.stage = configInfo["stage"].ToInt();
            // Float division, so 3 of 4 gives 0.75. A targetNum of 0 gives infinity, or NaN when
            // curNum is 0, rather than an exception.
            item.sliderPercent = item.curNum / (float)item.tagetNum;
            // The raw stored state picks the color from each static array.
            item.color1 = AchievementContext.Colors1[(int) achievementCurStateDict[item.id].ToInt()];
            item.color2 = AchievementContext.Colors2[(int) achievementCurStateDict[item.id].ToInt()];
            items.Add(item);
        }
        //显示最多十个
        items.Sort((o1, o2) =>
        {
            // Orders by ascending state value. Within NotFinish, the higher completion ratio comes
            // first, and remaining ties go by ascending Id. Example: two unfinished items at 3/4
            // and 1/4 put the 0.75 one first.
            if (o2.achievementState > o1.achievementState)
            {
                return -1;
            }
            else if (o2.achievementState < o1.achievementState)
            {
                return 1;
            }
            else
            {
                if (o2.achievementState == AchievementState.NotFinish)
                {
                    if (o2.curNum / (float)o2.tagetNum < o1.curNum / (float)o1.tagetNum)
                    {
                        return -1;
                    }
                    else if (o2.curNum / (float)o2.tagetNum > o1.curNum / (float)o1.tagetNum)
                    {
                        return 1;
                    }
                }
            }
            
            if (o2.id > o1.id)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        });
        // Removes from the end down to index 10, keeping the first ten; a list of ten or fewer is
        // unchanged.
        for (int i = items.Count - 1; i >= 10; i--)
        {
            items.RemoveAt(i);
        }
        // Copies into the existing Items collection of the context that the AchievementContext
        // constructor registered.
        CollectionUtil.CopyTo(items, MonoSingletonBase<ContextMgr>.Instance.Achievement.Items);
    }


}
}
