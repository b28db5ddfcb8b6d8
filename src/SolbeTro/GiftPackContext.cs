/*
 * Drives a gift-pack popup through data binding: the bound properties hold the title, price, up to
 * five awards and button state, and the click handlers run the purchase flow. A paid pack disables
 * the buy button and hands giftPackId to PayBuildPayManage. BuyGiftCallBack then either logs the
 * cancel or fail, or calls Get, which shows and grants the awards, counts the purchase and applies
 * pack-specific effects. Free packs skip payment and only show the award popup. Closing paths hide
 * the window, run finishCallBack once and pop ShowSequenceMgr.
 */
using Devdog.InventorySystem.UI;
using SolbeTro;
using System;
using System.Collections.Generic;

using UnityEngine;
using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Core.Presentation;

namespace SolbeTro
{
    /// <summary>
    /// 礼包界面
    /// </summary>
    public partial class GiftPackContext : Context
    {
        /// <summary>
        /// 礼包Id
        /// </summary>
        public int giftPackId;
        /// <summary>
        /// 购买次数
        /// </summary>
        public int buyCount;

        public bool isResumeGame;

        /// <summary>
        /// When true, both the buy and the close button lead to the free award popup instead of
        /// payment.
        /// </summary>
        public bool isFree;

        /// <summary>
        /// Runs once when the popup finishes; DoFinishCallBack clears it after invoking.
        /// </summary>
        public Action finishCallBack;

        /// <summary>
        /// Runs once after a successful purchase and is then cleared by DoBuySuccessCallBack.
        /// </summary>
        public Action buySuccessCallBack;

        /// <summary>
        /// The window showing this context; it may be null, and every use checks it before hiding
        /// the window or reaching its GiftPackMono.
        /// </summary>
        public UIWindow window;
        #region Data Class

        /// <summary>
        /// 标题
        /// </summary>
        private readonly Property<string> titleProperty = new Property<string>();

        private readonly Property<string> tipProperty = new Property<string>();
        /// <summary>
        /// 价格
        /// </summary>
        private readonly Property<float> costProperty = new Property<float>();
        /// <summary>
        /// 奖品1
        /// </summary>
        private readonly Property<AwardsContext> award1Property = new Property<AwardsContext>();
        /// <summary>
        /// 奖品2
        /// </summary>
        private readonly Property<AwardsContext> award2Property = new Property<AwardsContext>();
        /// <summary>
        /// 奖品3
        /// </summary>
        private readonly Property<AwardsContext> award3Property = new Property<AwardsContext>();
        /// <summary>
        /// 奖品4
        /// </summary>
        private readonly Property<AwardsContext> award4Property = new Property<AwardsContext>();
        /// <summary>
        /// 奖品5
        /// </summary>
        private readonly Property<AwardsContext> award5Property = new Property<AwardsContext>();
        /// <summary>
        /// 奖品框描述1
        /// </summary>
        private readonly Property<string> desc1Property = new Property<string>();
        /// <summary>
        /// 奖品框描述2
        /// </summary>
        private readonly Property<string> desc2Property = new Property<string>();
        /// <summary>
        /// 奖品框描述3
        /// </summary>
        private readonly Property<string> desc3Property = new Property<string>();
        /// <summary>
        /// 购买按钮文字
        /// </summary>
        private readonly Property<string> getBtnTextProperty = new Property<string>();
        /// <summary>
        /// 关闭按钮图片
        /// </summary>
        private readonly Property<Sprite> closeBtnIconProperty = new Property<Sprite>();
        /// <summary>
        /// 是否显示购买按钮
        /// </summary>
        private readonly Property<bool> isShowGetBtnProperty = new Property<bool>();

        private readonly Property<bool> isShowCancelBtnProperty = new Property<bool>();

        private readonly Property<bool> isUseGuideHandProperty = new Property<bool>();

        private readonly Property<string> otherDesc1Property = new Property<string>();

        private readonly Property<string> otherDesc2Property = new Property<string>();

        private readonly Property<string> otherDesc3Property = new Property<string>();

        private readonly Property<string> GameSceneDesc1Property = new Property<string>();

        private readonly Property<string> GameSceneDesc2Property = new Property<string>();

        private readonly Property<string> GameSceneDesc3Property = new Property<string>();

        public string title
        {get { return this.titleProperty.Value;}set { this.titleProperty.Value = value;}}

        public string tip
        {get { return tipProperty.Value;} set { tipProperty.Value = value; }}

        public float cost
        {get { return this.costProperty.Value;}set { this.costProperty.Value = value;}}

        /// <summary>
        /// The five award slots feed every award list; a slot left null or with a count of zero or
        /// less is skipped by AddAwardsToList.
        /// </summary>
        public AwardsContext award1
        {get { return this.award1Property.Value;}set { this.award1Property.Value = value;}}

        public AwardsContext award2
        {get { return this.award2Property.Value; }set { this.award2Property.Value = value; }}

        public AwardsContext award3
        {get { return this.award3Property.Value; }set { this.award3Property.Value = value; }}

        public AwardsContext award4
        {get { return this.award4Property.Value; }set { this.award4Property.Value = value; }}

        public AwardsContext award5
        {get { return this.award5Property.Value; }set { this.award5Property.Value = value; }}

        public string desc1
        {get { return this.desc1Property.Value; }set { this.desc1Property.Value = value; }}

        public string desc2
        {get { return this.desc2Property.Value; }set { this.desc2Property.Value = value; }}

        public string desc3
        {get { return this.desc3Property.Value; }set { this.desc3Property.Value = value; }}

        public bool isShowCancelBtn
        { get { return this.isShowCancelBtnProperty.Value; } set { this.isShowCancelBtnProperty.Value = value; } }

        public string otherDesc1
        { get { return this.otherDesc1Property.Value; } set { this.otherDesc1Property.Value = value; } }

        public string otherDesc2
        { get { return this.otherDesc2Property.Value; } set { this.otherDesc2Property.Value = value; } }

        public string otherDesc3
        { get { return this.otherDesc3Property.Value; } set { this.otherDesc3Property.Value = value; } }

        public string GameSceneDesc1
        { get { return this.GameSceneDesc1Property.Value; } set { this.GameSceneDesc1Property.Value = value; } }

        public string GameSceneDesc2
        { get { return this.GameSceneDesc2Property.Value; } set { this.GameSceneDesc2Property.Value = value; } }

        public string GameSceneDesc3
        { get { return this.GameSceneDesc3Property.Value; } set { this.GameSceneDesc3Property.Value = value; } }

        public string getBtnText
        {get { return this.getBtnTextProperty.Value;}set { this.getBtnTextProperty.Value = value; }}

        public Sprite closeBtnIcon
        {get { return this.closeBtnIconProperty.Value; }set { this.closeBtnIconProperty.Value = value; }}

        public bool isShowGetBtn
        { get { return this.isShowGetBtnProperty.Value; } set { this.isShowGetBtnProperty.Value = value; } }

        public bool isUseGuideHand
        { get { return this.isUseGuideHandProperty.Value; } set { this.isUseGuideHandProperty.Value = value; } }
        #endregion

        #region Method

        /// <summary>
        /// The buy button is disabled here so it can't be tapped again while payment is pending;
        /// only BuyGiftCallBack turns it back on.
        /// </summary>
        public void ClickGetBtn()
        {
            if (window != null)
            {
                window.GetComponentInChildren<GiftPackMono>().SetBuyButton(false);
            }
            Debug.Log("buy gift");
            if (!isFree)
            {
                // The payment result string comes back through BuyGiftCallBack.
                PayBuildPayManage.Instance.Pay(giftPackId, BuyGiftCallBack);
            }
            else
            {
                ShowFreeGetAwards();
            }
        }

        /// <summary>
        /// Collects the award slots and shows them in the award popup. The popup's completion
        /// callback hides this window, runs finishCallBack and pops the show sequence. If no slot
        /// qualifies, nothing is shown and the window stays open.
        /// </summary>
        public void ShowFreeGetAwards()
        {
            List<int> itemIds = new List<int>();
            List<int> itemCounts = new List<int>();
            AddAwardsToList(award1, itemIds, itemCounts);
            AddAwardsToList(award2, itemIds, itemCounts);
            AddAwardsToList(award3, itemIds, itemCounts);
            AddAwardsToList(award4, itemIds, itemCounts);
            AddAwardsToList(award5, itemIds, itemCounts);
            if (itemIds.Count > 0)
            {
                MonoSingletonBase<UIControllerMono>.Instance.AwardsMono.finishCallBack = () =>
                {
                    DoWindowHide();
                    DoFinishCallBack();
                    ShowSequenceMgr.Instance.Pop();
                };
                MonoSingletonBase<UIControllerMono>.Instance.AwardsMono.Show(itemIds, itemCounts, true, true);
            }
        }

        /// <summary>
        /// 直接发道具
        /// </summary>
        public void AddAwards()
        {
            // Grants every qualifying award through ItemUtil without showing the award popup; ids
            // are passed as strings.
            List<int> itemIds = new List<int>();
            List<int> itemCounts = new List<int>();
            AddAwardsToList(award1, itemIds, itemCounts);
            AddAwardsToList(award2, itemIds, itemCounts);
            AddAwardsToList(award3, itemIds, itemCounts);
            AddAwardsToList(award4, itemIds, itemCounts);
            AddAwardsToList(award5, itemIds, itemCounts);
            if (itemIds.Count > 0)
            {
                for (int i = 0;i < itemIds.Count; i++)
                {
                    ItemUtil.Add(itemIds[i].ToString(),itemCounts[i]);
                }
            }
        }

        /// <summary>
        /// Appends one award to the two parallel lists, keeping them index-aligned. Example: award1
        /// {id 1001, count 2}, award2 null and award3 with count 0 give itemIds [1001] and counts
        /// [2].
        /// </summary>
        private void AddAwardsToList(AwardsContext ac, List<int> itemIds, List<int> counts)
        {
            if (ac != null && ac.itemCount > 0)
            {
                itemIds.Add(ac.itemId);
                counts.Add(ac.itemCount);
            }
        }
        /// <summary>
        /// Handles a successful purchase. Callers here pass this.giftPackId, so the parameter
        /// matches the field. The parameter is used for saving and for the pack-id checks, and the
        /// field is used for the pay event.
        /// </summary>
        public void Get(int giftPackId)
        {
            // isAuto selects whether the event records an automatic popup or a button-opened one.
            InfoCollectEvent.PayEvent(this.giftPackId, isAuto ? GiftInfo.Popup.Auto : GiftInfo.Popup.Button, GiftInfo.Buy.Success);
            List<int> itemIds = new List<int>();
            List<int> itemCounts = new List<int>();

            AddAwardsToList(award1, itemIds, itemCounts);
            AddAwardsToList(award2, itemIds, itemCounts);
            AddAwardsToList(award3, itemIds, itemCounts);
            AddAwardsToList(award4, itemIds, itemCounts);
            AddAwardsToList(award5, itemIds, itemCounts);

            if (itemIds.Count > 0)
            {
                // Runs when the award popup closes. The Do*CallBack helpers clear their delegates,
                // so if a branch below has already invoked them, these later calls have nothing to
                // run.
                MonoSingletonBase<UIControllerMono>.Instance.AwardsMono.finishCallBack = () =>
                {
                    DoWindowHide();
                    DoBuySuccessCallBack();
                    DoFinishCallBack();
                    ShowSequenceMgr.Instance.Pop();
                };
                MonoSingletonBase<UIControllerMono>.Instance.AwardsMono.Show(itemIds, itemCounts, true, true);
            }
            
            // Items are granted right away with ItemUtil, whether or not the popup was shown, so
            // the grant does not wait for the player to close it.
            if (itemIds.Count > 0)
            {
                for (int i = 0; i < itemIds.Count; i++)
                {
                    ItemUtil.Add(itemIds[i].ToString(), itemCounts[i]);
                }
            }
            // The count is stored per pack under the GiftBuyTimes key as a string; for example, a
            // count of 2 becomes 3 and is saved as "3".
            buyCount += 1;
            //礼包购买次数计数并且储存到本地
            Singleton<DBMgr>.Instance.SavePublicInfo("GiftBuyTimes", giftPackId, this.buyCount.ToString());
            // Re-fetches the shop context for the current shop tab index.
            Singleton<ShopModel>.Instance.GetContext(MonoSingletonBase<ContextMgr>.Instance.Shop.tabIndex.ToString());
            // For the level-feedback pack, this marks the feedback as taken, hides the window and
            // opens the level-up award popup, passing both callbacks on to that popup's context.
            if (this.title == "等级回馈")
            {
                this.DoWindowHide();
                Singleton<DBMgr>.Instance.SaveGameInfo("isFeedBackLevel", "true");
                int popRuleLevel = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(3, "popRule");
                // Below the popRule level the "must" context is used, otherwise "must|acc". For
                // example, with popRule 10, level 9 gets "must" and level 10 gets "must|acc".
                if (MonoSingletonBase<ContextMgr>.Instance.UI.Level < popRuleLevel)
                {
                    AccountLevelUpItemAwardContext c = Singleton<AccountLevelUpItemAwardModel>.Instance.GetContext("must");
                    c.finishCallBack = this.finishCallBack;
                    c.buySuccessCallBack = this.buySuccessCallBack;
                    MonoSingletonBase<PopWinManager>.Instance.Show(MonoSingletonBase<PopWinManager>.Instance.AccountLevelUpItemAward, c);
                }
                else
                {
                    AccountLevelUpItemAwardContext c = Singleton<AccountLevelUpItemAwardModel>.Instance.GetContext("must|acc");
                    c.finishCallBack = this.finishCallBack;
                    c.buySuccessCallBack = this.buySuccessCallBack;
                    MonoSingletonBase<PopWinManager>.Instance.Show(MonoSingletonBase<PopWinManager>.Instance.AccountLevelUpItemAward, c);
                }
            }
            // Pack 4 sets the power limit to 20 in both the save and the live UI context, and
            // saves a DaManGuanSpeedRate of 0.5.
            if (giftPackId == 4)//礼包4购买后翻倍体力
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("PowerLimit", 20.ToString());
                MonoSingletonBase<ContextMgr>.Instance.UI.PowerLimit = 20;
                PowerMono power = GameObject.FindObjectOfType<PowerMono>();
                if (power != null)
                {
                    // Disabling and then enabling the power widget reruns its OnDisable and
                    // OnEnable callbacks, so it can pick up the new limit.
                    power.gameObject.SetActive(false);
                    power.gameObject.SetActive(true);
                }
                MonoSingletonBase<ContextMgr>.Instance.Dress.UpdateLockDressItem();
                Singleton<DBMgr>.Instance.SaveGameInfo("DaManGuanSpeedRate", "0.5");
            }
            if (giftPackId == 13)
            {
            }
            // The one-click max-level pack upgrades the role on the RoleUI page or in RunScene,
            // and otherwise raises partners to level 20. It then hides the window and runs both
            // callbacks at once rather than waiting for the award popup.
            if (this.title == "一键满级")
            {
                /// 一键满级

                if ((MonoSingletonBase<ContextMgr>.Instance.UI.Page == "RoleUI") || UnityEngine.Application.loadedLevelName == "RunScene")
                {
                    Singleton<RoleModel>.Instance.SaveRoleUpAll();
                }
                else
                {
                    Singleton<PartnerModel>.Instance.SavePartnerTo20Level();
                }

                this.DoWindowHide();
                this.DoBuySuccessCallBack();
                this.DoFinishCallBack();
                ShowSequenceMgr.Instance.Pop();
            }
            // Packs with ids below 4 refresh the main screen's gift button after purchase.
            if (giftPackId < 4)
            {
                MonoSingletonBase<ContextMgr>.Instance.Main.UpdateGiftBtn();
            }
        }

        /// <summary>
        /// Re-enables the buy button disabled by ClickGetBtn, then runs Get on "Success". Any other
        /// result is logged as Cancel when it equals "Cancel" and as Fail otherwise, and the window
        /// stays open.
        /// </summary>
        public void BuyGiftCallBack(string result)
        {
            if (window != null)
            {
                window.GetComponentInChildren<GiftPackMono>().SetBuyButton(true);
            }

            if (result != "Success")
            {
                InfoCollectEvent.PayEvent(this.giftPackId, isAuto ? GiftInfo.Popup.Auto : GiftInfo.Popup.Button, result == "Cancel" ? GiftInfo.Buy.Cancel : GiftInfo.Buy.Fail);
                return;
            }
            Get(this.giftPackId);
        }

        /// <summary>
        /// Handles the result the same way but leaves the buy button alone. A non-success result
        /// also hides the popup, runs finishCallBack and pops the show sequence before logging.
        /// </summary>
        public void BuyGiftCallBack2(string result)
        {
            if (result != "Success")
            {
                DoWindowHide();
                DoFinishCallBack();
                ShowSequenceMgr.Instance.Pop();
                InfoCollectEvent.PayEvent(this.giftPackId, isAuto ? GiftInfo.Popup.Auto : GiftInfo.Popup.Button, result == "Cancel" ? GiftInfo.Buy.Cancel : GiftInfo.Buy.Fail);
                return;
            }
            Get(this.giftPackId);
        }

        /// <summary>
        /// Grants one award directly; unlike AddAwardsToList, it checks only for null, not for a
        /// positive count.
        /// </summary>
        public static void AddAward(AwardsContext ac)
        {
            if (ac != null)
            {
                ItemUtil.Add(ac.itemId.ToString(), ac.itemCount);
            }
        }
        /// <summary>
        /// Closing a paid pack hides it, runs finishCallBack, pops the sequence and logs a Close
        /// event. Closing a free pack shows its awards instead, and the window closes when that
        /// popup finishes.
        /// </summary>
        public void ClickClose()
        {
            if (!isFree)
            {
                this.DoWindowHide();
                this.DoFinishCallBack();
                ShowSequenceMgr.Instance.Pop();
                InfoCollectEvent.PayEvent(this.giftPackId, isAuto ? GiftInfo.Popup.Auto : GiftInfo.Popup.Button, GiftInfo.Buy.Close);
            }
            else
            {
                ShowFreeGetAwards();
            }
        }

        public void ToGo()
        {
        }
        #endregion

        /// <summary>
        /// Invokes finishCallBack at most once and clears it, so calls from other close paths do
        /// nothing. Whenever this context's window is PopWinManager.GiftPacks[10], it also sets
        /// CanGuide.canGuide to true.
        /// </summary>
        private void DoFinishCallBack()
        {
            if (this.finishCallBack != null)
            {
                this.finishCallBack();
                this.finishCallBack = null;
            }
            if (this.window == MonoSingletonBase<PopWinManager>.Instance.GiftPacks[10])
            {
                CanGuide.Instance.canGuide = true;
            }
        }
        /// <summary>
        /// Invokes buySuccessCallBack at most once; it is cleared after the call.
        /// </summary>
        private void DoBuySuccessCallBack()
        {
            if (this.buySuccessCallBack != null)
            {
                this.buySuccessCallBack();
                this.buySuccessCallBack = null;
            }
        }
        /// <summary>
        /// Hides the window if one is attached; with no window, the close paths still run their
        /// callbacks.
        /// </summary>
        private void DoWindowHide()
        {
            if (this.window != null)
            {
                this.window.Hide();
            }
        }
    }
}
