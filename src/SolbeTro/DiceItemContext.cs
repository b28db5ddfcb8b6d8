/*
 * Bindable state for one dice box row, built from a config row and then filled with saved progress
 * by InitData. It tracks a daily free-draw counter and a countdown: updateDayTime resets CurFree
 * when the last draw falls before today's midnight, and updateTime derives CountTime from the
 * FreeTime wait for the next free draw, ticking it down through TimeCountMgr. ToBuy either charges
 * Cost of the pay item or spends a free draw and saves CurFree and LastTime through DBMgr. The
 * gift roll itself is done by DiceModel.
 */
using System;
using System.Collections.Generic;
using CustomET;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class DiceItemContext : Context
    {
        public Dictionary<string, string> DicInfo;
        private readonly Property<Sprite> ItemIdProperty = new Property<Sprite>();
        private readonly Property<int> CostProperty = new Property<int>();
        private readonly Property<string> BtnDecProperty = new Property<string>();
        private readonly Property<Sprite> IconProperty = new Property<Sprite>();
        private readonly Property<string> DecProperty = new Property<string>();
        private readonly Property<int> CountTimeProperty = new Property<int>();
        private readonly Property<bool> NoFreeProperty = new Property<bool>();
        public int Id;
        int Type, PayItemid, FreeCount;
        string[] FreeTimes;
        bool IsFirst;
        int CurFree, LastTime;

        public DiceItemContext(Dictionary<string, string> dic)
        {
            DicInfo = dic;
            Id = dic["Id"].ToInt();
            Type = dic["Type"].ToInt();
            PayItemid = dic["ItemId"].ToInt();
            ItemId = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[PayItemid]["Icon"]);
            Cost = dic["Cost"].ToInt();
            BtnDec = dic["BtnDec"];
            Icon = ImageLoad.Instance.NewSprite(dic["Icon"]);
            Dec = dic["Dec"];
            // A '|' separated list of waits, in timestamp units, indexed by CurFree. It needs at
            // least FreeCount entries.
            FreeTimes = dic["FreeTime"].Split('|');
            FreeCount = dic["FreeCount"].ToInt();
        }

        public void InitData(Dictionary<string, string> dic)
        {
            IsFirst = dic["IsFirst"].ToBool();
            CurFree = dic["CurFree"].ToInt();
            LastTime = dic["LastTime"].ToInt();
            // Defaults to no free draw. When FreeCount is zero, the row stays paid-only and no
            // countdown starts.
            NoFree = true;
            if (FreeCount == 0)
            {
                return;
            }
            // The day reset must come before updateTime, so the countdown uses the reset CurFree
            // and LastTime.
            updateDayTime();
            updateTime();
        }

        /// <summary>
        /// Records a free draw: stamps the current time, advances CurFree and recomputes the
        /// countdown for the next free draw.
        /// </summary>
        public void UpdateLastTime()
        {
            LastTime = (int)TimeTool.DateTimeToTimestamp(DateTime.Now);
            CurFree++;
            updateTime();
        }

        public Sprite ItemId
        {
            get {  return ItemIdProperty.Value; }
            set { ItemIdProperty.Value = value; }
        }

        public int Cost
        {
            get { return CostProperty.Value; }
            set { CostProperty.Value = value; }
        }

        public string BtnDec
        {
            get { return BtnDecProperty.Value; }
            set { BtnDecProperty.Value = value; }
        }

        public Sprite Icon
        {
            get { return IconProperty.Value; }
            set { IconProperty.Value = value; }
        }

        public string Dec
        {
            get { return DecProperty.Value; }
            set { DecProperty.Value = value; }
        }

        public int CountTime
        {
            get { return CountTimeProperty.Value; }
            set { CountTimeProperty.Value = value; }
        }

        public bool NoFree
        {
            get { return NoFreeProperty.Value; }
            set { NoFreeProperty.Value = value; }
        }

        void updateTime()
        {
            var NowTime = (int)TimeTool.DateTimeToTimestamp(DateTime.Now);
            // Example: FreeTimes {0, 300}, CurFree 1, and a draw 120 ago gives 300 - 120 = 180
            // left. Once CurFree reaches FreeCount, the duration is 0 and CountTime clamps to 0.
            NoFree = CurFree >= FreeCount;
            var duration = NoFree ? 0 : FreeTimes[CurFree].ToInt();
            var time = duration - (NowTime - LastTime);
            CountTime = time > 0 ? time : 0;
            if (CountTime > 0)
                MonoSingletonBase<TimeCountMgr>.Instance.AddAction(countTimeCallBack);
        }

        void countTimeCallBack()
        {
            CountTime--;
        }

        void updateDayTime()
        {
            // Today's midnight as a timestamp. A LastTime before it means the free count belongs
            // to an earlier day.
            var t = (int)TimeTool.DateTimeToTimestamp(TimeTool.GetDateTimeOfZero(DateTime.Now));
            if (LastTime < t)
            {
                LastTime = t;
                CurFree = 0;
                // Only CurFree is saved here. The moved LastTime stays in memory until a free draw
                // saves it.
                Singleton<DBMgr>.Instance.SaveValue("DiceData", "CurFree", Id, CurFree.ToString());
            }
        }

        public void ToBuy()
        {
            // Paid path when a countdown is running or the free draws are used up. Type 3 rows
            // always take this path.
            if (CountTime > 0 || NoFree || Type == 3)  //3:伙伴
            {
                if (ItemUtil.Get(PayItemid) < Cost)
                {
                    // Not enough of the pay item: shows an offer for it and returns without
                    // drawing, so IsFirst stays set.
                    Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(PayItemid);
                    return;
                }
                ItemUtil.Add(PayItemid, -Cost);
                Singleton<DiceModel>.Instance.GetRandomGifts(DicInfo,IsFirst);
            }
            else
            {
                // Free path: asks DiceDress to call UpdateLastTime on the matching slot of the
                // list chosen by IsLuck, rolls gifts, then records this draw and saves both
                // values.
                MonoSingletonBase<ContextMgr>.Instance.DiceDress.UpdateToLuck(Id);
                Singleton<DiceModel>.Instance.GetRandomGifts(DicInfo, IsFirst);
                UpdateLastTime();

                Singleton<DBMgr>.Instance.SaveValue("DiceData", "CurFree", Id, CurFree.ToString());
                Singleton<DBMgr>.Instance.SaveValue("DiceData", "LastTime", Id, LastTime.ToString());
            }
            // Cleared in memory after any draw. DiceModel saves the false value when it handles a
            // first draw.
            if (IsFirst)
            {
                IsFirst = false;
            }
        }
    }
}
