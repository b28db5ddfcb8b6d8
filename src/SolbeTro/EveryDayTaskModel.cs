/*
 * Keeps the daily-task system's saved state and turns it into the bound daily-task context.
 * RefreshEveryDayTask picks which tasks are active from the refresh rule and writes their states
 * through DBMgr. GetContext reads those states back with the EveryDayTask config to build the
 * sorted rows, the four activity-award tiers and the progress percent. AddActivity raises the
 * saved activity total and unlocks each tier once the total reaches 10, 40, 80 or 100. A separate
 * special task is stored in game info and is listed only until its activity awards are marked as
 * collected.
 */
using SolbeTro;
using System.Collections.Generic;
using UnityEngine;
using CustomET;

namespace SolbeTro
{
    public class EveryDayTaskModel : Singleton<EveryDayTaskModel>
    {
        /// <summary>
        /// Only builds the context from saved data; it does not reroll tasks.
        /// </summary>
        public void Init()
        {
            GetContext();
        }

        /// <summary>
        /// Rebuilds every part of ContextMgr's daily-task context from config plus saved state; it
        /// also runs again at the end of each claim animation.
        /// </summary>
        public void GetContext()
        {
            Dictionary<int, Dictionary<string, string>> everyDayTaskData = Singleton<DBMgr>.Instance.GetConfigDic("EveryDayTask");
            // curActivity comes straight from the saved total that AddActivity maintains.
            MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.curActivity = Singleton<DBMgr>.Instance.GetGameInfo("EveryDayTaskActivity").ToInt();

            List<EveryDayTaskItemContext> contexts = new List<EveryDayTaskItemContext>();
            // The first table is keyed by task id and holds states; the second is keyed by task
            // type and holds progress counts, so every listed task's type needs an entry there.
            Dictionary<int, string> curState = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskCurState");
            Dictionary<int, string> typeCurNum = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskTypeCurNum");

            List<int> ids = new List<int>();
            // Every id whose saved state is anything other than NotSelected gets a row, and its
            // config row must exist or the lookup below throws.
            foreach (var item in curState.Keys)
            {
                if (curState[item].ToInt() != (int)EveryDayTaskState.NotSelected)
                {
                    ids.Add(item);
                }
            }

            foreach (var id in ids)
            {
                Dictionary<string, string> data = everyDayTaskData[id];

                EveryDayTaskItemContext context = new EveryDayTaskItemContext();
                context.id = data["Id"].ToInt();
                context.missionDesc = data["mission"];
                context.award1 = GetAchimentAwardContext(data["rewar_1"]);
                context.award2 = GetAchimentAwardContext(data["rewar_2"]);
                context.activity = data["activity"].ToInt();
                context.tagetNum = data["targetNum"].ToInt();
                // Progress comes from the count for the task's type, so tasks that share a type
                // show the same curNum.
                context.curNum = typeCurNum[data["type"].ToInt()].ToInt();
                context.eveyDayTaskState = (EveryDayTaskState)curState[context.id].ToInt();
                context.gotoPage = data["gotoPage"];
                // The saved state integer indexes AchievementContext's colour arrays, so each
                // state value must lie within their length.
                context.color1 = AchievementContext.Colors1[curState[context.id].ToInt()];
                context.color2 = AchievementContext.Colors2[curState[context.id].ToInt()];
                context.isSpecail = false;
                contexts.Add(context);
            }

            // specailState is used only for curNum; the row's state is read again from the same
            // key.
            EveryDayTaskState specailState = (EveryDayTaskState)Singleton<DBMgr>.Instance.GetGameInfo("EveryDaySpecailTaskState").ToInt();
            bool isSpecailActivityAwardsGetted = Singleton<DBMgr>.Instance.GetGameInfo("EveryDaySpecailTaskActivityAwardsGetted").ToBool();

            // The special row is added only until its activity awards are marked as collected, and
            // it always uses config row 1.
            if (!isSpecailActivityAwardsGetted)
            {
                Dictionary<int, Dictionary<string, string>> specialData = Singleton<DBMgr>.Instance.GetConfigDic("EveryDaySpecialTask");

                EveryDayTaskItemContext context = new EveryDayTaskItemContext();
                Dictionary<string, string> data = specialData[1];
                context.id = 1;
                context.isSpecail = true;
                context.missionDesc = data["mission"];
                context.award1 = GetAchimentAwardContext(data["rewar_1"]);
                context.award2 = GetAchimentAwardContext(data["rewar_2"]);
                context.activity = data["activity"].ToInt();
                context.tagetNum = data["targetNum"].ToInt();
                // The special task has no stored count: any state other than NotFinish shows a
                // full bar, with curNum equal to tagetNum.
                context.curNum = specailState == EveryDayTaskState.NotFinish ? 0 : context.tagetNum;
                context.eveyDayTaskState = (EveryDayTaskState)Singleton<DBMgr>.Instance.GetGameInfo("EveryDaySpecailTaskState").ToInt();
                context.gotoPage = data["gotoPage"];
                context.color1 = AchievementContext.Colors1[(int)context.eveyDayTaskState];
                context.color2 = AchievementContext.Colors2[(int)context.eveyDayTaskState];
                contexts.Add(context);
            }

            // Orders rows by ascending state value, then by descending activity, so two rows in
            // the same state with activity 10 and 20 put the 20 first.
            contexts.Sort((o1, o2) =>
            {
                if (o2.eveyDayTaskState > o1.eveyDayTaskState) return -1;
                else if (o2.eveyDayTaskState < o1.eveyDayTaskState) return 1;
                else
                {
                    if (o2.activity < o1.activity) return -1;
                    else if (o2.activity > o1.activity) return 1;
                    else return 0;
                }
            });

            CollectionUtil.CopyTo(contexts, MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.Items);


            // Both tables must hold tiers 1 to 4. Only tier 1 passes the special flag, so while
            // the special awards are uncollected its list gains the extra fixed item from
            // GetAwardsInfoList.
            Dictionary<int, string> curStateActivityAwards = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskActivityAwardStates");
            Dictionary<int, string> activityAwards = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskActivityAwards");
            MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.activityAward1 = GetEveryDayTaskActivityAwardContext(curStateActivityAwards[1], activityAwards[1], !isSpecailActivityAwardsGetted);
            MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.activityAward2 = GetEveryDayTaskActivityAwardContext(curStateActivityAwards[2], activityAwards[2]);
            MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.activityAward3 = GetEveryDayTaskActivityAwardContext(curStateActivityAwards[3], activityAwards[3]);
            MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.activityAward4 = GetEveryDayTaskActivityAwardContext(curStateActivityAwards[4], activityAwards[4]);
            // AddActivity caps the total at 100, so 100 fills the bar and 45 gives 0.45.
            MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.activityPercent = MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.curActivity / 100f;


            // isNotGray is true whenever at least one tier is unlocked but not yet claimed.
            if (MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.activityAward1.state == AchievementState.FinishNotGeted ||
                MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.activityAward2.state == AchievementState.FinishNotGeted ||
                MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.activityAward3.state == AchievementState.FinishNotGeted ||
                MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.activityAward4.state == AchievementState.FinishNotGeted)
            {
                MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.isNotGray = true;
            }
            else
            {
                MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.isNotGray = false;
            }
        }

        /// <summary>
        /// Parses entries separated by split, each as itemId,count. For example, '101,5|102,2'
        /// gives two AwardsInfo whose descriptions are the item Name plus 'x5' and 'x2'. Each id
        /// needs an Item config row, and an entry without a comma throws. When isSpecail is set,
        /// the fixed item 12201 with count 1 is appended.
        /// </summary>
        public static List<AwardsInfo> GetAwardsInfoList(string content, bool isSpecail, char split = '|')
        {
            Dictionary<int, Dictionary<string, string>> itemData = Singleton<DBMgr>.Instance.GetConfigDic("Item");

            string[] contents = content.Split(new char[] { split });
            List<AwardsInfo> awardsInfoList = new List<AwardsInfo>();

            foreach (var content1 in contents)
            {
                string[] contentArr = content1.Split(new char[] { ',' });
                AwardsInfo awardsInfo = new AwardsInfo();
                awardsInfo.itemId = contentArr[0].ToInt();
                awardsInfo.itemIconId = contentArr[0].ToInt();
                awardsInfo.itemCount = contentArr[1].ToInt();
                awardsInfo.itemDesc = itemData[awardsInfo.itemId]["Name"] + "x" + awardsInfo.itemCount;
                awardsInfoList.Add(awardsInfo);
            }

            if (isSpecail)
            {
                AwardsInfo awardsInfo = new AwardsInfo();
                int itemId = 12201;
                int count = 1;
                awardsInfo.itemId = itemId;
                awardsInfo.itemIconId = itemId;
                awardsInfo.itemCount = count;
                awardsInfo.itemDesc = itemData[itemId]["Name"] + "x" + awardsInfo.itemCount;
                awardsInfoList.Add(awardsInfo);
            }

            return awardsInfoList;
        }


        /// <summary>
        /// Unlike GetAwardsInfoList, this reads one award as id and count separated by split
        /// itself. '101|3' gives id '101' and count 3, with the icon taken from the Item config;
        /// any further parts are ignored.
        /// </summary>
        public static AchievementAwardContext GetAchimentAwardContext(string content, char split = '|')
        {
            Dictionary<int, Dictionary<string, string>> itemData = Singleton<DBMgr>.Instance.GetConfigDic("Item");

            string[] contents = content.Split(new char[] { split });
            AchievementAwardContext context = new AchievementAwardContext();
            context.id = contents[0];
            context.icon = ImageLoad.Instance.NewSprite(itemData[context.id.ToInt()]["Icon"]);
            context.count = contents[1].ToInt();

            return context;
        }

        /// <summary>
        /// state holds the saved AchievementState integer; content and isSpecail are passed on to
        /// GetAwardsInfoList.
        /// </summary>
        public EveryDayTaskActivityAwardContext GetEveryDayTaskActivityAwardContext(string state, string content, bool isSpecail = false)
        {
            EveryDayTaskActivityAwardContext context = new EveryDayTaskActivityAwardContext();
            context.state = (AchievementState)state.ToInt();
            context.awards = GetAwardsInfoList(content, isSpecail);
            return context;
        }

        /// <summary>
        /// Chooses the active task set. With isClearAll, every task is rerolled and daily progress,
        /// award tiers and activity are reset. Otherwise, tasks in a finished state are kept and
        /// count toward their quota, and the rest of the quota is refilled from NotFinish and
        /// NotSelected tasks.
        /// </summary>
        public void RefreshEveryDayTask(bool isClearAll = true)
        {
            EveryDayTaskState specailState = (EveryDayTaskState)Singleton<DBMgr>.Instance.GetGameInfo("EveryDaySpecailTaskState").ToInt();
            bool isSpecailActivityAwardsGetted = Singleton<DBMgr>.Instance.GetGameInfo("EveryDaySpecailTaskActivityAwardsGetted").ToBool();
            string rules = Singleton<DBMgr>.Instance.GetGameInfo("EveryDayTaskRefreshRule");
            // The rule string maps an activity value to how many tasks of that value to pick,
            // written as 'activity,count|activity,count'; a later duplicate key overwrites an
            // earlier one.
            string[] ruleContent = rules.Split(new char[] { '|' });

            Dictionary<int, int> rulesDict = new Dictionary<int, int>();
            foreach (var item in ruleContent)
            {
                string[] rule = item.Split(new char[] { ',' });
                rulesDict[rule[0].ToInt()] = rule[1].ToInt();
            }

            if (!isSpecailActivityAwardsGetted)
            {
                // While the special awards are uncollected, no regular tasks with activity 25 are
                // picked.
                rulesDict[25] = 0;
            }
            Dictionary<int, Dictionary<string, string>> everyDayTaskData = Singleton<DBMgr>.Instance.GetConfigDic("EveryDayTask");
            Dictionary<int, string> curState = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskCurState");

            //该id活跃值对应的任务
            Dictionary<int, List<Dictionary<string, string>>> idActTask = new Dictionary<int, List<Dictionary<string, string>>>();
            //将要处于进行状态的任务
            Dictionary<int, List<Dictionary<string, string>>> willDoTask = new Dictionary<int, List<Dictionary<string, string>>>();
            foreach (var item in everyDayTaskData.Values)
            {
                string id = item["Id"];
                int activity = item["activity"].ToInt();
                if (!idActTask.ContainsKey(activity))
                {
                    idActTask[activity] = new List<Dictionary<string, string>>();
                }
                if (isClearAll)
                {
                    idActTask[activity].Add(item);
                }
                else
                {
                    // Keep mode needs a saved state for every config id. Tasks still NotFinish go
                    // back into the pool, so an unfinished task can be swapped out.
                    int state = curState[id.ToInt()].ToInt();
                    if (state == (int)EveryDayTaskState.NotFinish || state == (int)EveryDayTaskState.NotSelected)
                    {
                        idActTask[activity].Add(item);
                    }
                    else
                    {
                        // A kept task uses up one pick of its activity's quota, so that activity
                        // must appear in the rules. For example, rule 10,2 with one kept
                        // activity-10 task leaves one more to draw.
                        rulesDict[activity]--;
                        if (!willDoTask.ContainsKey(activity))
                        {
                            willDoTask[activity] = new List<Dictionary<string, string>>();
                        }
                        willDoTask[activity].Add(item);
                    }
                }
            }

            foreach (var key in rulesDict.Keys)
            {
                int num = rulesDict[key];
                // A quota used up by kept tasks, or forced to 0, draws nothing; any positive quota
                // needs a pool for that activity value, or the lookup throws.
                if (num <= 0)
                {
                    continue;
                }
                List<Dictionary<string, string>> rands = new List<Dictionary<string, string>>();

                foreach (var item in idActTask[key])
                {
                    rands.Add(item);
                }

                if (!willDoTask.ContainsKey(key))
                {
                    willDoTask[key] = new List<Dictionary<string, string>>();
                }
                // Drawn tasks are added after any kept ones for the same activity.
                willDoTask[key].AddRange(RandomUtil.RandomTs<Dictionary<string, string>>(rulesDict[key], rands));
            }

            Dictionary<int, Dictionary<string, string>> willDoTaskDict = new Dictionary<int, Dictionary<string, string>>();

            // Flattens the chosen tasks by Id, so a repeated Id collapses into one entry.
            foreach (var item in willDoTask.Values)
            {
                foreach (var willDoTaskItem in item)
                {
                    willDoTaskDict[willDoTaskItem["Id"].ToInt()] = willDoTaskItem;
                }
            }

            // Only ids already present in the saved state table are written, and each write
            // happens only when the value differs.
            foreach (var item in curState.Keys)
            {
                if (isClearAll)
                {
                    // Full reroll: every chosen task restarts as NotFinish, whatever its earlier
                    // state.
                    if (willDoTaskDict.ContainsKey(item))
                    {
                        if (curState[item].ToInt() != (int)EveryDayTaskState.NotFinish)
                        {
                            Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskCurState", item, ((int)EveryDayTaskState.NotFinish).ToString());
                        }
                    }
                    else
                    {
                        if (curState[item].ToInt() != (int)EveryDayTaskState.NotSelected)
                        {
                            Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskCurState", item, ((int)EveryDayTaskState.NotSelected).ToString());
                        }
                    }
                }
                else
                {
                    if (willDoTaskDict.ContainsKey(item))
                    {
                        // Keep mode: newly chosen tasks become NotFinish while kept tasks keep
                        // their finished state; AchievementCheckManager then rechecks the progress
                        // of each chosen task's type.
                        if (curState[item].ToInt() == (int)EveryDayTaskState.NotSelected)
                        {
                            Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskCurState", item, ((int)EveryDayTaskState.NotFinish).ToString());
                        }
                        MonoSingletonBase<AchievementCheckManager>.Instance.UpdateEveryDayTaskCurState((EveryDayTaskType)willDoTaskDict[item]["type"].ToInt());
                    }
                    else
                    {
                        // Tasks that are no longer chosen drop to NotSelected, so GetContext stops
                        // showing them.
                        if (curState[item].ToInt() != (int)EveryDayTaskState.NotSelected)
                        {
                            Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskCurState", item, ((int)EveryDayTaskState.NotSelected).ToString());
                        }
                    }
                }
            }

            if (isClearAll)
            {
                // A full reroll also zeroes every type's progress count and returns every award
                // tier to NotFinish.
                Dictionary<int, string> typeCurNum = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskTypeCurNum");
                foreach (var key in typeCurNum.Keys)
                {
                    Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskTypeCurNum", key, "0");
                }

                Dictionary<int, string> award = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskActivityAwardStates");
                foreach (var key in award.Keys)
                {
                    if (award[key].ToInt() != (int)AchievementState.NotFinish)
                    {
                        Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskActivityAwardStates", key, ((int)AchievementState.NotFinish).ToString());
                    }
                }
                // Activity restarts at 0. The exception is when the special task was claimed but
                // its activity awards are still uncollected: then activity restarts at 25 and tier
                // 1's saved state is set to 0.
                if (isSpecailActivityAwardsGetted)
                {
                    Singleton<DBMgr>.Instance.SaveGameInfo("EveryDayTaskActivity", 0.ToString());
                }
                else
                {
                    if (specailState == EveryDayTaskState.FinishAndGeted)
                    {
                        Singleton<DBMgr>.Instance.SaveGameInfo("EveryDayTaskActivity", 25.ToString());
                        Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskActivityAwardStates", 1, 0.ToString());
                    }
                    else
                    {
                        Singleton<DBMgr>.Instance.SaveGameInfo("EveryDayTaskActivity", 0.ToString());
                    }
                }
            }
        }

        //增加任务值并且返回正在的任务值
        public int AddActivity(int activity)
        {
            // The new total is capped at 100 before saving, so 35 + 10 saves 45 and 95 + 20 saves
            // 100.
            int currentActivity = Singleton<DBMgr>.Instance.GetGameInfo("EveryDayTaskActivity").ToInt() + activity;

            currentActivity = currentActivity > 100 ? 100 : currentActivity;
            Singleton<DBMgr>.Instance.SaveGameInfo("EveryDayTaskActivity", currentActivity.ToString());

            Dictionary<int, string> awardGetsStates = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskActivityAwardStates");
            // Tiers 1 to 4 unlock at 10, 40, 80 and 100. A tier is switched only from NotFinish,
            // and tiers in any other state are left alone. At 45, tiers 1 and 2 are unlocked.
            if (currentActivity >= 10)
            {
                if (awardGetsStates[1].ToInt() == (int)AchievementState.NotFinish)
                {
                    awardGetsStates[1] = ((int)AchievementState.FinishNotGeted).ToString();
                    Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskActivityAwardStates", 1, ((int)AchievementState.FinishNotGeted).ToString());
                }
            }

            if (currentActivity >= 40)
            {
                if (awardGetsStates[2].ToInt() == (int)AchievementState.NotFinish)
                {
                    awardGetsStates[2] = ((int)AchievementState.FinishNotGeted).ToString();
                    Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskActivityAwardStates", 2, ((int)AchievementState.FinishNotGeted).ToString());
                }

            }

            if (currentActivity >= 80)
            {
                if (awardGetsStates[3].ToInt() == (int)AchievementState.NotFinish)
                {
                    awardGetsStates[3] = ((int)AchievementState.FinishNotGeted).ToString();
                    Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskActivityAwardStates", 3, ((int)AchievementState.FinishNotGeted).ToString());
                }

            }


            if (currentActivity >= 100)
            {
                if (awardGetsStates[4].ToInt() == (int)AchievementState.NotFinish)
                {
                    awardGetsStates[4] = ((int)AchievementState.FinishNotGeted).ToString();
                    Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskActivityAwardStates", 4, ((int)AchievementState.FinishNotGeted).ToString());
                }

            }

            // Callers get the capped total; EveryDayTaskItemMono divides it by 100 for its slider.
            return currentActivity;
        }
    }
}
