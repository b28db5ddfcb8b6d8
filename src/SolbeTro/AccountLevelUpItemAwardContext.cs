/*
 * View model for the level-up item reward popup, the last step of the chain. It offers up to three
 * awards, which are either free or unlocked by buying pack 5. Claiming grants all three and shows
 * them. When the display finishes, it hides the popup, runs the finish and buy-success callbacks
 * once each, and pops the show sequence. A first successful purchase saves isFeedBackLevel as
 * true, reveals the claim button and refreshes the descriptions. Closing hides the popup, runs
 * only the finish callback, pops the sequence, and logs a close event if the awards were never
 * unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Slash.Unity.DataBind.Core.Data;
using CustomET;

namespace SolbeTro
{
    public class AccountLevelUpItemAwardContext : Context
    {
        //完成回调
        public Action finishCallBack;

        //购买成功回调
        public Action buySuccessCallBack;

        private readonly Property<string> nextAwardDescProperty = new Property<string>();
        private readonly Property<AwardsContext> award1Property = new Property<AwardsContext>();
        private readonly Property<AwardsContext> award2Property = new Property<AwardsContext>();
        private readonly Property<AwardsContext> award3Property = new Property<AwardsContext>();
        /// <summary>
        /// Decides whether the awards can be claimed. It also selects which descriptions GetDesc
        /// writes.
        /// </summary>
        private readonly Property<bool> isGetBtnVisibleProperty = new Property<bool>();
        private readonly Property<string> desc1Property = new Property<string>();
        private readonly Property<string> desc2Property = new Property<string>();

        /// <summary>
        /// Pack id reported in the payment events. ClickBuyBtn passes its own local constant with
        /// the same value to the payment call.
        /// </summary>
        private int giftPackId = 5;

        public AccountLevelUpItemAwardContext()
        {
            // Registers this instance as the shared one, replacing any earlier context.
            ContextMgr.Instance.AccountLevelUpItemAward = this;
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

        public string desc1
        {
            get
            {
                return this.desc1Property.Value;
            }
            set
            {
                this.desc1Property.Value = value;
            }
        }

        public string desc2
        {
            get
            {
                return this.desc2Property.Value;
            }
            set
            {
                this.desc2Property.Value = value;
            }
        }

        public AwardsContext award1
        {
            get
            {
                return this.award1Property.Value;
            }
            set
            {
                this.award1Property.Value = value;
            }
        }

        public AwardsContext award2
        {
            get
            {
                return this.award2Property.Value;
            }
            set
            {
                this.award2Property.Value = value;
            }
        }

        public AwardsContext award3
        {
            get
            {
                return this.award3Property.Value;
            }
            set
            {
                this.award3Property.Value = value;
            }
        }


        public bool isGetBtnVisible
        {
            get
            {
                return this.isGetBtnVisibleProperty.Value;
            }
            set
            {
                this.isGetBtnVisibleProperty.Value = value;
            }
        }

        /// <summary>
        /// 领取按钮点击事件
        /// </summary>
        public void ClickGetBtn()
        {
            // All three slots must be filled, since itemId and itemCount are read from each one
            // below.
            GiftPackContext.AddAward(this.award1);
            GiftPackContext.AddAward(this.award2);
            GiftPackContext.AddAward(this.award3);

            List<int> itemIds = new List<int>();
            List<int> itemCounts = new List<int>();
            itemIds.Add(this.award1.itemId);
            itemCounts.Add(this.award1.itemCount);
            itemIds.Add(this.award2.itemId);
            itemCounts.Add(this.award2.itemCount);
            itemIds.Add(this.award3.itemId);
            itemCounts.Add(this.award3.itemCount);

            // The display's shared finishCallBack is replaced on every claim. Hiding, both
            // callbacks and the sequence pop happen only once the display reports it is done.
            UIControllerMono.Instance.AwardsMono.finishCallBack = delegate
            {
                //隐藏本界面。
                PopWinManager.Instance.AccountLevelUpItemAward.Hide();

                //执行完成回调。
                DoFinishCallBack();

                //执行购买回调。
                DoBuySuccessBack();

                // The pop comes last, after the popup is hidden and both callbacks have run.
                ShowSequenceMgr.Instance.Pop();

            };
            UIControllerMono.Instance.AwardsMono.Show(itemIds, itemCounts, isShowLock: true, isDelayHide: true);
        }

        /// <summary>
        /// 购买按钮点击事件
        /// </summary>
        public void ClickBuyBtn()
        {
            int GIFT_PACK_ID = 5;
            // The result string comes back to BuyGiftCallBack.
            PayBuildPayManage.Instance.Pay(GIFT_PACK_ID, BuyGiftCallBack);
        }

        private void BuyGiftCallBack(string result)
        {
            //如果支付不成功，记录事件后返回。
            if (result != "Success")
            {
                // "Cancel" is logged as a cancel, and every other non-success result as a failure.
                InfoCollectEvent.PayEvent(this.giftPackId, GiftInfo.Popup.Auto, result == "Cancel" ? GiftInfo.Buy.Cancel : GiftInfo.Buy.Failed);
                return;
            }

            //如果支付成功，领取按钮显示出来。
            else
            {
                InfoCollectEvent.PayEvent(this.giftPackId, GiftInfo.Popup.Auto, GiftInfo.Buy.Success);
                // Only the first success, while the flag is still false, reveals the claim button.
                // Later successes are logged and change nothing. Once the flag is saved as true,
                // GetContext shows the claim button straight away.
                bool isFeedBackLevel = DBMgr.Instance.GetGameInfo("isFeedBackLevel").ToBool();
                if (!isFeedBackLevel)
                {
                    this.isGetBtnVisible = true;
                    DBMgr.Instance.SaveGameInfo("isFeedBackLevel", "true");
                    // Descriptions are rebuilt because GetDesc picks its text from
                    // isGetBtnVisible, which has just changed.
                    Singleton<AccountLevelUpItemAwardModel>.Instance.GetDesc(this);
                }
            }
        }

        public void ClickCloseBtn()
        {
            //隐藏本界面。
            PopWinManager.Instance.AccountLevelUpItemAward.Hide();

            //执行完成回调。
            DoFinishCallBack();

            ShowSequenceMgr.Instance.Pop();

            // The close is logged as a payment event only when the awards were never unlocked.
            if (!this.isGetBtnVisible)
            {
                InfoCollectEvent.PayEvent(this.giftPackId, GiftInfo.Popup.Auto, GiftInfo.Buy.Close);
            }
        }

        /// <summary>
        /// Cleared after the call, so a second call does nothing.
        /// </summary>
        private void DoFinishCallBack()
        {
            if (this.finishCallBack != null)
            {
                this.finishCallBack();
                this.finishCallBack = null;
            }
        }

        private void DoBuySuccessBack()
        {
            if (this.buySuccessCallBack != null)
            {
                this.buySuccessCallBack();
                this.buySuccessCallBack = null;
            }
        }
    }
}
