/*
 * The data-bound view model for the glory shop screen. The constructor registers the instance as
 * ContextMgr.GloryShop, which is how GloryShopModel and the item contexts reach it. OnShow
 * refreshes the day and week stock when due, then has GloryShopModel rebuild this context's
 * properties and collections, and finally shows GloryShopMono. The properties wrap Property<T> and
 * Collection<T> so that assigning a value updates the bound UI.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Data;
using SolbeTro;
using CustomET;

namespace SolbeTro
{
    public class GloryShopContext : Context
    {
        private readonly Property<int> HighestWuJinScoreProperty = new Property<int>();
        private readonly Property<int> HighestWuJinDistanceProperty = new Property<int>();
        private readonly Property<int> HighestWuJinPerfactProperty = new Property<int>();
        private readonly Property<int> GloryProperty = new Property<int>();

        public GloryShopContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.GloryShop = this;
        }

        public override void OnShow()
        {
            base.OnShow();
            // The refresh checks run before GetContext so that the rebuilt item list reflects any
            // state the refresh just rewrote.
            if (GloryShopModel.NeedRefreshDayItems())
            {
                Singleton<GloryShopModel>.Instance.RefreshDayItems();
            }
            if (GloryShopModel.NeedRefreshWeekItem())
            {
                Singleton<GloryShopModel>.Instance.RefreshWeekItem();
            }

            Singleton<GloryShopModel>.Instance.GetContext();

            // Show runs after the data is rebuilt, and it restarts the countdown coroutines.
            MonoSingletonBase<UIControllerMono>.Instance.GloryShopMono.Show(null);
        }

        public int HighestWuJinScore
        {
            set
            {
                HighestWuJinScoreProperty.Value = value;
            }
            get
            {
                return HighestWuJinScoreProperty.Value;
            }
        }

        public int HighestWuJinDistance
        {
            set
            {
                HighestWuJinDistanceProperty.Value = value;
            }
            get
            {
                return HighestWuJinDistanceProperty.Value;
            }
        }

        public int HighestWuJinPerfact
        {
            set
            {
                HighestWuJinPerfactProperty.Value = value;
            }
            get
            {
                return HighestWuJinPerfactProperty.Value;
            }
        }

        public int Glory
        {
            set
            {
                GloryProperty.Value = value;
            }
            get
            {
                return GloryProperty.Value;
            }
        }

        private readonly Property<GloryShopItemContext> weekItemProperty = new Property<GloryShopItemContext>();
        public GloryShopItemContext weekItem
        {
            get
            {
                return weekItemProperty.Value;
            }
            set
            {
                weekItemProperty.Value = value;
            }
        }
        
        private readonly Collection<GloryShopItemContext> dayItems = new Collection<GloryShopItemContext>();
        /// <summary>
        /// 日材料
        /// </summary>
        public Collection<GloryShopItemContext> DayItems
        {
            get
            {
                return dayItems;
            }
        }

        public void ToGo()
        {
            MonoSingletonBase<UIManager>.Instance.SetPage("BuyPlayUI");

        }

        public void ClickDayRefreshBtn()
        {
            // A manual refresh costs 3 gems and skips the NeedRefreshDayItems timing check.
            // RefreshDayItems also re-stamps the refresh time, so the automatic 12-hour window
            // restarts from that moment.
            int costNum = 3;
            var gem = MonoSingletonBase<ContextMgr>.Instance.UI.Gem;
            // With fewer than 3 gems it only shows a tip, and nothing is deducted or refreshed.
            if (gem < costNum)
            {
                UIManager.Tip("钻石不足！"); return;
            }

            // The cost is taken as a negative add of item "2" before the stock is rerolled.
            ItemUtil.Add("2", -costNum);
            Singleton<GloryShopModel>.Instance.RefreshDayItems();
            Singleton<GloryShopModel>.Instance.GetContext();
            // The context is rebuilt before the animation starts, so the animators play over the
            // new items.
            MonoSingletonBase<UIControllerMono>.Instance.GloryShopMono.RefreshDayItems();
        }

    }
}
