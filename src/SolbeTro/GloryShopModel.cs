/*
 * Manages glory shop stock stored in the "GloryShopWeek" and "GloryShopDay" config tables through
 * each row's "state" column. In that column -1 means hidden, 0 means on sale and 1 means bought.
 * The refresh methods rewrite states and save the refresh time as ticks in game info, and the
 * NeedRefresh methods compare now against those saved times. GetContext then reads the visible
 * rows into ContextMgr.GloryShop as GloryShopItemContext objects, together with the player's
 * record stats and Glory.
 */
using CustomET;
using SolbeTro;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    public class GloryShopModel : Singleton<GloryShopModel>
    {
        public void Init()
        {

        }

        public void GetContext()
        {
            var dictsWeek = Singleton<DBMgr>.Instance.GetConfigDic("GloryShopWeek");
            var dictsDay = Singleton<DBMgr>.Instance.GetConfigDic("GloryShopDay");
            Dictionary<string, string> weekDict = null;
            // The week item is the first row, in dictionary enumeration order, whose state is not
            // -1.
            foreach (var dict in dictsWeek.Values)
            {
                if (dict["state"].ToInt() != -1)
                {
                    weekDict = dict;
                    break;
                }
            }
            List<Dictionary<string, string>> dayDictsFightState = new List<Dictionary<string, string>>();
            foreach (var dict in dictsDay.Values)
            {
                if (dict["state"].ToInt() != -1)
                {
                    dayDictsFightState.Add(dict);
                }
            }
            // The visible day rows are ordered by ascending numeric Id, so Id 2 comes before Id
            // 10.
            dayDictsFightState.Sort(delegate (Dictionary<string, string> o1, Dictionary<string, string> o2)
            {
                if (o2["Id"].ToInt() > o1["Id"].ToInt())
                {
                    return -1;
                }
                else if (o2["Id"].ToInt() < o1["Id"].ToInt())
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
              );
            MonoSingletonBase<ContextMgr>.Instance.GloryShop.weekItem = GetGloryShopItemContext(weekDict, "GloryShopWeek");
            // The collection is cleared first so that repeated calls replace the day items instead
            // of adding to them.
            MonoSingletonBase<ContextMgr>.Instance.GloryShop.DayItems.Clear();
            foreach (var dict in dayDictsFightState)
            {
                MonoSingletonBase<ContextMgr>.Instance.GloryShop.DayItems.Add(GetGloryShopItemContext(dict, "GloryShopDay"));
            }

            MonoSingletonBase<ContextMgr>.Instance.GloryShop.HighestWuJinScore = Singleton<DBMgr>.Instance.GetGameInfo("HighestWuJinScore").ToInt();
            MonoSingletonBase<ContextMgr>.Instance.GloryShop.HighestWuJinDistance = Singleton<DBMgr>.Instance.GetGameInfo("HighestWuJinDistance").ToInt();
            MonoSingletonBase<ContextMgr>.Instance.GloryShop.HighestWuJinPerfact = Singleton<DBMgr>.Instance.GetGameInfo("HighestWuJinPerfact").ToInt();
            MonoSingletonBase<ContextMgr>.Instance.GloryShop.Glory = Singleton<DBMgr>.Instance.GetGameInfo("Glory").ToInt();


        }

        /// <summary>
        /// Returns false for a count of 1 or an item whose Type is 1. For example, count 5 with
        /// Type 2 returns true.
        /// </summary>
        public static bool CheckNeedShowCount(int itemId, int count)
        {
            if (count == 1)
            {
                return false;
            }
            var itemDict = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            if (itemDict[itemId]["Type"].ToInt() == 1)
            {
                return false;
            }
            return true;
        }

        public static GloryShopItemContext GetGloryShopItemContext(Dictionary<string, string> dict,string table)
        {
            GloryShopItemContext gloryShopItemContext = new GloryShopItemContext();
            // The "item" column is "itemId,count,iconId,desc", the same layout used by the
            // gift-pack awards.
            string[] strs = dict["item"].Split(',');
            gloryShopItemContext.id = dict["Id"].ToInt();
            gloryShopItemContext.itemId = strs[0].ToInt();
            gloryShopItemContext.count = strs[1].ToInt();
            gloryShopItemContext.iconId = strs[2].ToInt();
            gloryShopItemContext.icon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[gloryShopItemContext.iconId]["Icon"]);
            // The description text is colored by casting the item's Trait to QualityType.
            gloryShopItemContext.desc = TextQuality.SetTextColor(strs[3],(QualityType)Singleton<ConfigData>.Instance.ItemConfig[gloryShopItemContext.itemId]["Trait"].ToInt());
            gloryShopItemContext.cost = dict["cost"].ToInt();
            gloryShopItemContext.table = table;
            gloryShopItemContext.isShowCount = CheckNeedShowCount(gloryShopItemContext.itemId,gloryShopItemContext.count);
            int trait = Singleton<ConfigData>.Instance.ItemConfig[gloryShopItemContext.itemId]["Trait"].ToInt();
            gloryShopItemContext.backGround = ImageLoad.Instance.NewSprite("Dress/box0" + trait);
            gloryShopItemContext.isBrought = dict["state"].ToInt() == 1;
            // Glory is read here for each item, so isNotGray uses the current value. With Glory 50
            // and cost 80 the item is grayed.
            var curGlory = Singleton<DBMgr>.Instance.GetGameInfo("Glory").ToInt();
            gloryShopItemContext.isNotGray = (curGlory >= gloryShopItemContext.cost) ? true : false;
            gloryShopItemContext.isPiece = ItemUtil.IsPiece(gloryShopItemContext.itemId);
            return gloryShopItemContext;
        }

        public void RefreshDayItems()
        {
            var dictsDay = Singleton<DBMgr>.Instance.GetConfigDic("GloryShopDay");
            List<Dictionary<string, string>> dictsDayList = new List<Dictionary<string, string>>();
            foreach (var dict in dictsDay.Values)
            {
                dictsDayList.Add(dict);
            }
            // Six rows are drawn from the whole day table, and the chosen rows become the new
            // stock.
            var list = RandomUtil.RandomTs<Dictionary<string, string>>(6, dictsDayList);
            foreach (var dict in dictsDay.Values)
            {
                // Chosen rows are set to 0 even if they were bought, and all other rows become -1.
                // A value is written only when it differs.
                if (list.Contains(dict))
                {
                    if (dict["state"].ToInt() != 0)
                    {
                        Singleton<DBMgr>.Instance.SaveConfigValue( "GloryShopDay", "state", dict["Id"].ToInt(), 0.ToString());
                    }
                }
                else
                {
                    if (dict["state"].ToInt() != -1)
                    {
                        Singleton<DBMgr>.Instance.SaveConfigValue("GloryShopDay", "state", dict["Id"].ToInt(), (-1).ToString());
                    }
                }
            }

            DateTime now = System.DateTime.Now;

            // It stores a boundary time rather than now: the GetDateTimeOfHalf value at or after
            // 12:00, otherwise GetDateTimeOfZero. NeedRefreshDayItems counts its 12 hours from
            // that boundary.
            Singleton<DBMgr>.Instance.SaveGameInfo("GloryShopDayItemsLastRefreshTime", now.Hour >= 12 ? TimeTool.GetDateTimeOfHalf(now).Ticks.ToString() : TimeTool.GetDateTimeOfZero(now).Ticks.ToString());
        }

        public void RefreshWeekItem()
        {
            // When the stored ticks are 0, it only records the Monday time and returns without
            // rotating.
            if (Singleton<DBMgr>.Instance.GetGameInfo("GloryShopWeekItemLastRefreshTime").ToLong() == 0)
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("GloryShopWeekItemLastRefreshTime", TimeTool.GetDateTimeOfMonday(System.DateTime.Now).Ticks.ToString());
                return;
            }
            var dictsWeek = Singleton<DBMgr>.Instance.GetConfigDic("GloryShopWeek");
            Dictionary<string, string> weekDict = null;
            foreach (var dict in dictsWeek.Values)
            {
                if (dict["state"].ToInt() != -1)
                {
                    weekDict = dict;
                    break;
                }
            }
            long lastRefreshTime = Singleton<DBMgr>.Instance.GetGameInfo("GloryShopWeekItemLastRefreshTime").ToLong();
            DateTime lastRefreshDate = TimeTool.GetDateTimeOfZero(new DateTime(lastRefreshTime));
            int diffDayNum = (int)TimeTool.GetDiff(DateTime.Now, lastRefreshDate, "d");
            int curWeekIdToId1 = weekDict["Id"].ToInt() - 1;
            // The current row advances one place per whole 7 days and wraps around, assuming Ids
            // run 1..Count. For example, with 4 rows, Id 3 and 15 days: (2 + 2) % 4 = 0, so Id 1.
            int newWeekIdToId1 = (curWeekIdToId1 + diffDayNum / 7) % dictsWeek.Count;
            newWeekIdToId1 += 1;
            // If the rotation lands on the same row, it is put back on sale and a bought state is
            // cleared. Otherwise the old row is hidden and the new one is shown.
            if (newWeekIdToId1 == weekDict["Id"].ToInt())
            {
                if (weekDict["state"].ToInt() != 0)
                {
                    Singleton<DBMgr>.Instance.SaveConfigValue("GloryShopWeek", "state", weekDict["Id"].ToInt(), 0.ToString());
                }
            }
            else
            {
                Singleton<DBMgr>.Instance.SaveConfigValue("GloryShopWeek", "state", weekDict["Id"].ToInt(), (-1).ToString());
                Singleton<DBMgr>.Instance.SaveConfigValue("GloryShopWeek", "state", newWeekIdToId1, 0.ToString());
            }
            // Saves the Monday time so that the next 7-day check counts from the week start.
            Singleton<DBMgr>.Instance.SaveGameInfo("GloryShopWeekItemLastRefreshTime", TimeTool.GetDateTimeOfMonday(System.DateTime.Now).Ticks.ToString());
        }

        public static bool NeedRefreshDayItems()
        {
            DateTime lastRefreshTime = new DateTime(Singleton<DBMgr>.Instance.GetGameInfo("GloryShopDayItemsLastRefreshTime").ToLong());
            // Refresh is due once 12 or more hours have passed since the saved boundary.
            int res = (int)TimeTool.GetDiff(DateTime.Now, lastRefreshTime, "H");
            if (res < 12)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        public static bool NeedRefreshWeekItem()
        {
            DateTime lastRefreshTime = new DateTime(Singleton<DBMgr>.Instance.GetGameInfo("GloryShopWeekItemLastRefreshTime").ToLong());

            // Refresh is due once 7 or more days have passed since the saved Monday time.
            int res = (int)TimeTool.GetDiff(DateTime.Now, lastRefreshTime, "d");
            if (res < 7)
            {
                return false;
            }
            else
            {
                return true;
            }

        }
    }
}
