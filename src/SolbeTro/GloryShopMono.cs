/*
 * Presents the glory shop and drives its two countdowns, one to the next week boundary and one to
 * the next half-day boundary. Show takes the GloryShopContext from the ContextHolder and restarts
 * both timers. When a timer reaches zero it calls context.OnShow, which refreshes any due stock
 * and calls Show again, so the countdowns keep running. RefreshDayItems plays the day-item refresh
 * animation after a short delay.
 */
using CustomET;
using SolbeTro;
using Slash.Unity.DataBind.Core.Presentation;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace SolbeTro
{
    public class GloryShopMono : UIBoxMono
    {
        public ContextHolder contextHolder;
        public Text weekDaoJiShiTxt;
        public Text dayDaoJiShiTxt;
        private GloryShopContext context;
        private Coroutine CoroutineWeek;
        private Coroutine CoroutineDay;
        public Transform DayItemContent;

        public override void Show(object o = null)
        {
            base.Show();
            context = contextHolder.Context as GloryShopContext;
            DealWithWeekDaoJiShi();
            DealWithDayDaoJiShi();
        }

        void DealWithWeekDaoJiShi()
        {
            DateTime now = DateTime.Now;
            // The target is the Monday time a week from now.
            DateTime nextWeek = TimeTool.GetDateTimeOfMonday(now.AddDays(7));

            int seconds = (int)TimeTool.GetDiff(nextWeek, now, "S");
            // The previous timer is stopped so that repeated Show calls do not leave two
            // coroutines writing the same text.
            if (CoroutineWeek != null)
            {
                StopCoroutine(CoroutineWeek);
            }
            // Started by name, so the seconds and the target Text are packed into one object
            // array.
            CoroutineWeek = StartCoroutine("DaoJiShi", new object[] { seconds, weekDaoJiShiTxt});
        }

        void DealWithDayDaoJiShi()
        {
            DateTime now = DateTime.Now;
            DateTime nextDay;
            // Before 12:00 the target is the GetDateTimeOfHalf value for today, otherwise the
            // GetDateTimeOfZero value for tomorrow. This matches the boundaries that
            // RefreshDayItems saves.
            if (now.Hour < 12)
            {
                nextDay = TimeTool.GetDateTimeOfHalf(now);
            }
            else
            {
                nextDay = TimeTool.GetDateTimeOfZero(now.AddDays(1));
            }
            int seconds = (int)TimeTool.GetDiff(nextDay,now,"S");
            if (CoroutineDay != null)
            {
                StopCoroutine(CoroutineDay);
            }
            CoroutineDay = StartCoroutine("DaoJiShi", new object[] { seconds, dayDaoJiShiTxt });
        }


        IEnumerator DaoJiShi(object[] parameters)
        {
            int seconds = (int)parameters[0];
            Text TimeRemain = (Text)parameters[1];
            // The text is updated about once a second, and at zero the context reloads and
            // restarts both timers through Show.
            while (seconds > 0)
            {
                TimeRemain.text = TimeTool.ToFormateTime(seconds, ":");
                seconds--;
                yield return new WaitForSeconds(1);
            }
            context.OnShow();
        }

        public void RefreshDayItems()
        {
            StartCoroutine(StartRefreshDayItems());
        }

        IEnumerator StartRefreshDayItems()
        {
            // After a 0.2 second wait it enables the Animator on each child of DayItemContent, and
            // every child must have one.
            yield return new WaitForSeconds(0.2f);
            foreach (Transform child in DayItemContent)
            {
                child.GetComponent<Animator>().enabled = true;
            }
        }
    }
}
