/*
 * Data-bound view model for the gold reward popup, the first step of the level-up reward chain.
 * Building it registers it on ContextMgr, which lets the model fill it through that reference.
 * Claiming grants the award, shows the reward display, hides this popup and opens the power reward
 * popup with a freshly built context.
 */
using System.Collections.Generic;
using UnityEngine;
using Slash.Unity.DataBind.Core.Data;
namespace SolbeTro
{
    public class AccountLevelUpGoldenAwardContext : Context
    {
        /// <summary>
        /// Property wrappers notify bound UI whenever a value is set.
        /// </summary>
        private readonly Property<string> nextAwardDescProperty = new Property<string>();
        private readonly Property<AwardsContext> awardProperty = new Property<AwardsContext>();

        public AccountLevelUpGoldenAwardContext()
        {
            // Overwrites the shared reference, so the most recently built context is the one
            // ContextMgr exposes. GetContext relies on this when it sets award.
            ContextMgr.Instance.AccountLevelUpGoldenAward = this;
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
            //奖励金币。
            GiftPackContext.AddAward(this.award);

            if (this.award != null)
            {
                // The display takes parallel lists, and here each holds exactly one entry.
                List<int> itemIds = new List<int>();
                List<int> itemCounts = new List<int>();
                itemIds.Add(this.award.itemId);
                itemCounts.Add(this.award.itemCount);

                UIControllerMono.Instance.AwardsMono.Show(itemIds, itemCounts, isShowLock: true);
            }

            //隐藏该界面。
            PopWinManager.Instance.AccountLevelUpGoldenAward.Hide();

            //推出下一个界面。
            PopWinManager.Instance.Show(PopWinManager.Instance.AccountLevelUpPowerAward, Singleton<AccountLevelUpPowerAwardModel>.Instance.GetContext());
        }
    }
}
