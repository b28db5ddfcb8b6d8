/*
 * View model of the power reward popup, the middle step of the chain, registered on ContextMgr
 * when built. Claiming grants the award and hides the popup. It then opens the item popup with
 * "level" awards if the flag isFeedBackLevel is set or the level is below popRule. Otherwise it
 * opens the item popup through Show_Auto with "must|acc" awards when ShowGiftPack_Type3 allows.
 * Failing both, it pops the show sequence, which ends the chain. The reward display is shown last.
 */
using System.Collections.Generic;
using Slash.Unity.DataBind.Core.Data;
using CustomET;

namespace SolbeTro
{
    public class AccountLevelUpPowerAwardContext : Context
    {
        /// <summary>
        /// Property wrappers notify bound UI whenever a value is set.
        /// </summary>
        private readonly Property<string> nextAwardDescProperty = new Property<string>();
        private readonly Property<AwardsContext> awardProperty = new Property<AwardsContext>();

        public AccountLevelUpPowerAwardContext()
        {
            // Replaces the shared reference, so the latest context is the one ContextMgr exposes.
            ContextMgr.Instance.AccountLevelUpPowerAward = this;
        }

        /// <summary>
        /// 下一个礼包的描述
        /// </summary>
        public string nextAwardDesc
        {
            get
            {
                return this.nextAwardDescProperty.Value;
            }
            set
            {
                this.nextAwardDescProperty.Value = value;
            }
        }

        public AwardsContext award
        {
            get
            {
                return this.awardProperty.Value;
            }
            set
            {
                this.awardProperty.Value = value;
            }
        }

        /// <summary>
        /// 领取按钮点击事件
        /// </summary>
        public void ClickGetBtn()
        {
            GiftPackContext.AddAward(this.award);

            List<int> itemIds = new List<int>();
            List<int> itemCounts = new List<int>();
            if (this.award != null)
            {
                itemIds.Add(this.award.itemId);
                itemCounts.Add(this.award.itemCount);
            }

            //关闭该界面。
            PopWinManager.Instance.AccountLevelUpPowerAward.Hide();

            //推出下一界面。
            bool isFirstOpen = DBMgr.Instance.GetGameInfo("isFeedBackLevel").ToBool();
            // With the flag set, the item popup's GetContext also makes the claim button visible,
            // so these awards are free.
            if (isFirstOpen)
            {
                //首次弹出该界面。
                PopWinManager.Instance.Show(PopWinManager.Instance.AccountLevelUpItemAward, Singleton<AccountLevelUpItemAwardModel>.Instance.GetContext("level"));
            }
            else
            {
                int limitLevel = PayControlJsonData.Instance.GetIntOfSpecialGiftsMap(type: 3, key: "popRule");
                //50级以下不可购买。
                if (ContextMgr.Instance.UI.Level < limitLevel)
                {
                    PopWinManager.Instance.Show(PopWinManager.Instance.AccountLevelUpItemAward, Singleton<AccountLevelUpItemAwardModel>.Instance.GetContext("level"));
                }
                else if (PayControl.Instance.ShowGiftPack_Type3())
                {
                    // "must|acc" merges the fixed awards with those accumulated from the threshold
                    // level up.
                    PopWinManager.Instance.Show_Auto(PopWinManager.Instance.AccountLevelUpItemAward, Singleton<AccountLevelUpItemAwardModel>.Instance.GetContext("must|acc"));
                }
                else
                {
                    ShowSequenceMgr.Instance.Pop();
                }
            }
            // The item popup's context is already built and registered by the time the reward
            // display appears.
            if (this.award != null)
            {
                UIControllerMono.Instance.AwardsMono.Show(itemIds, itemCounts, isShowLock: true);
            }
        }
    }
}
