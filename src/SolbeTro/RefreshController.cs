/*
 * Runs the daily reset. CheckRefresh compares the current local date with the stored
 * "LastRefreshTime" ticks. On a new calendar day it stores now, resets daily tasks, the egg
 * activity, the gem find and the power shop counter, then records one login achievement step.
 */
using CustomET;
using System;
using UnityEngine;

namespace SolbeTro
{
    public class RefreshController : MonoSingletonBase<RefreshController>
    {
        public override void Init()
        {
        }

        public void Refresh()
        {
            Singleton<EveryDayTaskModel>.Instance.RefreshEveryDayTask(true);
            Singleton<ActivityEggModel>.Instance.Refresh();
            Singleton<FindGemModel>.Instance.Refresh();
            Singleton<PowerShopModel>.Instance.Refresh();
        }

        public void CheckRefresh()
        {
            long nowTicks = DateTime.Now.Ticks;
			// long.Parse throws if the stored value is missing or not numeric.
			long lastTicks = long.Parse(Singleton<DBMgr>.Instance.GetGameInfo("LastRefreshTime"));

            if (!IsSameDay(DateTime.Now, new DateTime(lastTicks)))
			{
				Singleton<DBMgr>.Instance.SaveGameInfo("LastRefreshTime", nowTicks.ToString());

				Refresh();
                MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.DengLu, 1);
			}
        }

        /// <summary>
        /// Only year, month and day are compared, so 23:59 and 00:01 on the next day count as
        /// different days.
        /// </summary>
        public bool IsSameDay(DateTime date1, DateTime date2)
        {
            if (date1.Year == date2.Year && date1.Month == date2.Month && date1.Day == date2.Day)
                return true;
            return false;
        }
    }
}
