/*
 * Decides, from pay settings read through PayControlJsonData, whether each gift pack is shown as a
 * popup window, paid for at once, replaced by a plain tip, or skipped. Many methods first check
 * GetChargingShow, then read a status or popRule value for a pack id and branch on it. They also
 * consult ShopModel.IsBought, the current UI page, the current level and per-level flags kept in
 * DBMgr. Popups are opened at once through PopWinManager or queued on ShowSequenceMgr. In-run
 * packs pause the game and resume it from the context's finishCallBack. Some checks return a
 * string or flag that the caller passes back to the matching show method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomET;
using SolbeTro;
using UnityEngine;

/// <summary>
/// Reached as a singleton through Singleton&lt;PayControl&gt;.Instance, as
/// ShowGiftPackSuggest_Type4 does. It keeps no fields of its own; all state comes from the config,
/// shop, save data and global variables.
/// </summary>
public class PayControl : Singleton<PayControl>
{
    //全局控制显示3元礼包
    public void ShowGiftPackThreeYuan()
    {
        // Nothing happens at all while charging display is off; no tip and no fallback.
        if (Singleton<PayControlJsonData>.Instance.GetChargingShow())
        {
            int giftPackId = 4;
            // Status 1 always opens the popup. Status 0 buys directly, but only while pack 4 is
            // unbought; an owned pack falls back to the popup. Any other value does nothing.
            int status = Singleton<PayControlJsonData>.Instance.GetInt("threeYuan");
            //开始计费
            if (status == 1)
            {
                MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(giftPackId);
            }
            else if (status == 0)
            {
                if (ShopModel.IsBought(giftPackId.ToString()) == false)
                {
                    // BuyGiftCallBack2 of the pack's own context is handed to the payment layer as
                    // the completion callback.
                    PayBuildPayManage.Instance.Pay(giftPackId,
                        Singleton<GiftPackModel>.Instance.GetContext(giftPackId).BuyGiftCallBack2);
                }
                else
                {
                    MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(giftPackId);
                }
            }
        }
    }
    
    //全局控制显示 贵族特权礼包
    public void ShowGiftPackGuiZuTeQuan()
    {
        if (Singleton<PayControlJsonData>.Instance.GetChargingShow())
        {
            int giftPackId = 13;
            // The status comes from the "threeYuan" key, so this pack follows the same switch as
            // ShowGiftPackThreeYuan, with pack 13 in place of pack 4.
            int status = Singleton<PayControlJsonData>.Instance.GetInt("threeYuan");
            //开始计费
            if (status == 1)
            {
                MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(giftPackId);
            }
            else if (status == 0)
            {
                if (ShopModel.IsBought(giftPackId.ToString()) == false)
                {
                    PayBuildPayManage.Instance.Pay(giftPackId,
                        Singleton<GiftPackModel>.Instance.GetContext(giftPackId).BuyGiftCallBack2);
                }
                else
                {
                    MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(giftPackId);
                }
            }
        }
    }

    /// <summary>
    /// 推荐的礼包显示
    /// </summary>
    /// <param name="giftPackId"></param>
    public void ShowGiftPackSuggest(int giftPackId)
    {
        if (Singleton<PayControlJsonData>.Instance.GetChargingShow())
        {
            // Unlike the fixed-pack methods above, status 0 starts payment even when the pack is
            // already bought; no IsBought check is made here.
            int status = Singleton<PayControlJsonData>.Instance.GetInt("recommend");
            //开始计费
            if (status == 1)
            {
                MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(giftPackId);
            }
            else if (status == 0)
            {
                //如果是0则直接购买
                GiftPackContext giftPackContext = Singleton<GiftPackModel>.Instance.GetContext(giftPackId);
                PayBuildPayManage.Instance.Pay(giftPackId, giftPackContext.BuyGiftCallBack2);
            }
        }
    }

    /// <summary>
    /// 一键安装礼包全局显示
    /// </summary>
    public void ShowGiftPackOneKey()
    {
        if (Singleton<PayControlJsonData>.Instance.GetChargingShow())
        {
            int giftPackId = 8;
            // Pack 8 is switched by the "oneKey" key: 1 opens the popup, 0 pays directly without
            // an ownership check.
            int status = Singleton<PayControlJsonData>.Instance.GetInt("oneKey");
            //开始计费
            if (status == 1)
            {
                MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(giftPackId);
            }
            else if (status == 0)
            {
                PayBuildPayManage.Instance.Pay(giftPackId,
                    Singleton<GiftPackModel>.Instance.GetContext(giftPackId).BuyGiftCallBack2);
            }
        }
    }
    
    
    /// <summary>
    /// 商城中点击购买礼包
    /// </summary>
    /// <param name="giftPackId"></param>
    public void ShowGiftPackMall(int giftPackId)
    {
        // This is the only show method here that skips the GetChargingShow gate, so the "mall"
        // status alone picks popup (1) or direct payment (0).
        int status = Singleton<PayControlJsonData>.Instance.GetInt("mall");
        //开始计费
        if (status == 1)
        {
            MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(giftPackId);
        }
        else if (status == 0)
        {
            PayBuildPayManage.Instance.Pay(giftPackId,
                Singleton<GiftPackModel>.Instance.GetContext(giftPackId).BuyGiftCallBack2);
        }
    }
    
    /// <summary>
    /// 第几关开启计费
    /// </summary>
    public bool IsDirectIntoRunScene()
    {
        int giftPackId = 1;
        // Returns true, which means skip the paid lead-in, when charging display is off, when pack
        // 1's giftsNum is 0, or when its popRule is 2. For example, giftsNum 3 with popRule 1
        // gives false.
        if (Singleton<PayControlJsonData>.Instance.GetChargingShow() == false)
        {
            return true;
        }
        else if (Singleton<PayControlJsonData>.Instance.GetChargingShow())
        {
            int count = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "giftsNum");
            int status = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popRule");
            if (count == 0 || status == 2)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// 逻辑直接进入跑酷
    /// </summary>
    public void DirectIntoRunScene()
    {
        // The fight type and level selection are set before ToGo, so the run starts as a common
        // fight on Level1 from part 0.
        GlobalVarMgr.CurFightType = FightType.common;
        MonoSingletonBase<ContextMgr>.Instance.SelectLevel.updatePart(0);
        MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level1;
        MonoSingletonBase<ContextMgr>.Instance.SelectLevel.ToGo();
    }

    /// <summary>
    /// Queues guide popups for pack 1's configured card, then a follow-up pack once the guide is
    /// finished. Each step is queued on ShowSequenceMgr rather than shown at once.
    /// </summary>
    public void ShowGiftPack_Type1()
    {
        int giftPackId = 1;
        //如果第几关开启计费
        if (Singleton<PayControlJsonData>.Instance.GetChargingShow())
        {
            // The giftsNum value itself is used as the shop id passed to IsBought and as the
            // argument queued for the guide-hand popup.
            int count = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "giftsNum");
            int status = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popRule");

            //引导体验卡是否为0（靠服务器数据控制）
            if (count != 0 && !ShopModel.IsBought(count.ToString()))
            {
                 // popRule 1 shows the guide once on SelectLevelUI. The IsFirstPlay flag is saved
                 // as false before queuing, so later calls skip it.
                 if (status == 1)    //有启动动画

                {
                    Debug.LogWarning("????");
                    bool isFirstPlay = Singleton<DBMgr>.Instance.GetGameInfo("IsFirstPlay").ToBool();
                    if (isFirstPlay && MonoSingletonBase<ContextMgr>.Instance.UI.Page == "SelectLevelUI")
                    {
                        Singleton<DBMgr>.Instance.SaveGameInfo("IsFirstPlay", false.ToString());
                        ShowSequenceMgr.Instance.Push(
                            MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPackUseGuideHand_Auto, count.ToString());
                            
                    }
                }
                else if (status == 2) //无启动动画
                {
                    // popRule 2 shows on MainUI while the guide is not over and this is not the
                    // first entry into the UI.
                    if (GuideControl.Instance.GetIsGuideOver() == false
                        && !GlobalVarMgr.isFirstIntoUI
                        && MonoSingletonBase<ContextMgr>.Instance.UI.Page == "MainUI")
                    {
                        ShowSequenceMgr.Instance.Push(
                            MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPackUseGuideHand_Auto, count.ToString());
                    }
                }
                else if (status == 3)
                {
                    // popRule 3, still during the guide, fires either on MainUI before the first
                    // select-level visit or on the first visit to SelectLevelUI.
                    if (GuideControl.Instance.GetIsGuideOver() == false)
                    {
                        if (MonoSingletonBase<ContextMgr>.Instance.UI.Page == "MainUI" &&
                            !GlobalVarMgr.isFirstIntoSelectLevelUIPage)
                        {
                            ShowSequenceMgr.Instance.Push(
                                MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPackUseGuideHand_Auto,
                                count.ToString());
                        }
                        else if (MonoSingletonBase<ContextMgr>.Instance.UI.Page == "SelectLevelUI" &&
                                 GlobalVarMgr.isFirstIntoSelectLevelUIPage)
                        {
                            Debug.LogWarning("GlobalVarMgr.isFirstIntoSelectLevelUIPage");
                            ShowSequenceMgr.Instance.Push(
                                MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPackUseGuideHand_Auto,
                                count.ToString());
                        }
                    }
                }
            }

            //引导体验卡后续礼包是否为0（靠服务器数据控制）
            int backGiftPackCount =
                Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "followUp");
            // leadSign picks the popup style for the follow-up pack: 0 uses the plain popup, any
            // other value the guide-hand version.
            int showGiftPackTpye =
                Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "leadSign");


            // The follow-up step runs only when giftsNum is non-zero and followUp is 1. It is
            // independent of the guide step above, so both can be queued in one call.
            if (count != 0 && backGiftPackCount == 1) //后续礼包存在
            {
                Debug.LogWarning(GuideControl.Instance.GetIsGuideOver());
                if (GuideControl.Instance.GetIsGuideOver() == true)//引导完成
                {
                    int tipId = 3;
                    int oneKeyId = 2;
                    int hackHeroId = 1;

                    int showId = 0;

                    // Picks the first unbought pack in the order 3, 2, 1. If all three are owned,
                    // showId stays 0 and nothing is queued.
                    if (ShopModel.IsBought(tipId.ToString()) == false)
                    {
                        showId = tipId;
                    }
                    else if (ShopModel.IsBought(oneKeyId.ToString()) == false)
                    {
                        showId = oneKeyId;
                    }
                    else if (ShopModel.IsBought(hackHeroId.ToString()) == false)
                    {
                        showId = hackHeroId;
                    }

                    if (MonoSingletonBase<ContextMgr>.Instance.UI.Page == "MainUI" && showId != 0)
                    {
                        if (showGiftPackTpye == 0) //无引导
                        {
                            ShowSequenceMgr.Instance.Push(MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack_Auto,
                                showId.ToString());
                        }
                        else //有引导
                        {
                             ShowSequenceMgr.Instance.Push(
                                 MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPackUseGuideHand_Auto,
                                 showId.ToString());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 切换英雄时购买礼包
    /// </summary>
    private void ShowBuyCurRole()
    {
        // Maps the current role id to a pack: roles 2 and 3 get pack 2 only while it is unbought,
        // role 4 gets pack 2 with no ownership check, and role 5 gets pack 3. Other role ids queue
        // nothing.
        if (Singleton<RoleModel>.Instance.CurRoleId == 2 || Singleton<RoleModel>.Instance.CurRoleId == 3)
        {
            if (ShopModel.IsBought(2.ToString()) == false)
            {
                ShowSequenceMgr.Instance.Push(MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack_Auto,2.ToString());
            }
        }

        if (Singleton<RoleModel>.Instance.CurRoleId == 4)
        {
            ShowSequenceMgr.Instance.Push(MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack_Auto,2.ToString());
        }

        if (Singleton<RoleModel>.Instance.CurRoleId == 5)
        {
            ShowSequenceMgr.Instance.Push(MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack_Auto,3.ToString());
        }
    }

    /// <summary>
    /// 角色页礼包
    /// </summary>
    public void ShowGiftPack_Type2()
    {
        // The popup shows pack 8, but every limit and rule is read from pack 2's settings entry.
        int giftPackId = 8;
        int littleGiftId = 2;
        if (Singleton<PayControlJsonData>.Instance.GetChargingShow()
            //打开的时候在角色页
            && MonoSingletonBase<ContextMgr>.Instance.UI.Page == "RoleUI"
        )
        {
            int popLimit = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(littleGiftId, "popLimit");
            // A popLimit of 0 turns the role-page popup off entirely.
            if (popLimit == 0)
            {
                return;
            }

            int pass = Singleton<SelectLevelModel>.Instance.GetPassedLevel();
            // Needs at least popLimit passed levels and a current role that is not at max level.
            // For example, popLimit 5 with 4 passed levels returns without showing.
            if (pass >= popLimit && !Singleton<RoleModel>.Instance.IsCurRoleLvlMax())
            {
                int popRule = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(littleGiftId,
                    "popRule");

                // Every rule ends the same way. If the current role is owned, pack 8 is queued;
                // otherwise ShowBuyCurRole offers a pack for that role.
                if (popRule == 1) //角色界面开启自动弹出
                {
                    //进入角色页的第一次
                    if (GlobalVarMgr.isFirstIntoRoleUIPage)
                    {
                        if (Singleton<RoleModel>.Instance.IsHasCurRole())
                        {
                            ShowSequenceMgr.Instance.Push(
                                MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack_Auto,  giftPackId.ToString());
                        }
                        else
                        {
                            ShowBuyCurRole();
                        }
                    }
                }
                else if (popRule == 2)
                {
                    // popRule 2 fires on odd entry counts and popRule 3 on even ones. For example,
                    // a count of 3 gives 3 % 2 == 1, so rule 2 shows and rule 3 does not.
                    if (GlobalVarMgr.intoRoleUIPageCount % 2 == 1 && Singleton<RoleModel>.Instance.IsHasCurRole())
                    {
                        if (Singleton<RoleModel>.Instance.IsHasCurRole())
                        {
                            ShowSequenceMgr.Instance.Push(
                                MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack_Auto,  giftPackId.ToString());
                        }
                        else
                        {
                            ShowBuyCurRole();
                        }
                    }
                }
                else if (popRule == 3)
                {
                    if (GlobalVarMgr.intoRoleUIPageCount % 2 == 0)
                    {
                        if (Singleton<RoleModel>.Instance.IsHasCurRole())
                        {
                            ShowSequenceMgr.Instance.Push(
                                MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack_Auto, giftPackId.ToString());
                        }
                        else
                        {
                            ShowBuyCurRole();
                        }
                    }
                }
                else if (popRule == 4)
                {
                    // popRule 4 fires on every entry except the first, and popRule 5 on every
                    // entry.
                    if (!GlobalVarMgr.isFirstIntoRoleUIPage)
                    {
                        if (Singleton<RoleModel>.Instance.IsHasCurRole())
                        {
                            ShowSequenceMgr.Instance.Push(MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack_Auto,
                                giftPackId.ToString());
                        }
                        else
                        {
                            ShowBuyCurRole();
                        }
                    }
                }
                else if (popRule == 5)
                {
                    if (Singleton<RoleModel>.Instance.IsHasCurRole())
                    {
                        ShowSequenceMgr.Instance.Push(MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack_Auto,
                            giftPackId.ToString());
                    }
                    else
                    {
                        ShowBuyCurRole();
                    }
                }
            }
        }
    }
    
    /// <summary>
    ///得到海北龙礼包
    /// </summary>
    public bool ShowGiftPack_Type3()
    {
        int giftPackId = 3;
        // A popLimit of 0 disables this pack. Otherwise the saved GameLevel is compared with the
        // popRule value. For example, popRule 6 with GameLevel 6 returns true, and with GameLevel
        // 5 returns false.
        int popLevel = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popLimit");
        if (popLevel == 0)
        {
            return false;
        }
        int popRuleLevel = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popRule");
        int level = Singleton<DBMgr>.Instance.GetGameInfo("GameLevel").ToInt(); 
        if (level >= popRuleLevel)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shows a short text tip through whichever UI is active.
    /// </summary>
    void Tip(string content, Action finishCallBack = null)
    {
        // Inside the run scene, finishCallBack runs right away, before the in-game tip is shown.
        // Elsewhere the callback is handed to UIManager.Tip along with the text.
        if (GlobalVarMgr.loadingSceneType == LoadingType.type_runScene)
        {
            if (finishCallBack != null)
            {
                finishCallBack();
            }   
            GameUIControl.Instance.tipMono.Show(content);
        }
        else
        {
            UIManager.Tip(content, finishCallBack);
        }
    }

    /// <summary>
    /// 资源不足弹出礼包
    /// </summary>
    public void ShowGiftPackResource_Type4(int itemId, Action buySuccessCallBack = null, Action finishCallBack = null)
    {
        int giftPackId = 4;
        int status = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popRule");
        if (status == 0)
        {
            if (itemId == 1)
            {
                Tip("金币不足", finishCallBack);
            }
            else if (itemId == 2)
            {
                Tip("宝石不足", finishCallBack);
            }
            else if (itemId == 3)
            {
                Debug.LogWarning("itemId3333:" + itemId);
                Tip("体力不足", finishCallBack); 
            }
            else
            {
                Tip("特权时装未解锁", finishCallBack);
            }
        }
        else if (status == 1) //老礼包逻辑
        {
            // The old logic maps item 1 to context 11, item 2 to 14, item 3 to 12, and any other
            // id to 4. The caller's callbacks are attached to the context before the window opens.
            if (itemId == 1)
            {
                GiftPackContext context =
                    Singleton<GiftPackModel>.Instance.GetContext(11);
                context.buySuccessCallBack = buySuccessCallBack;
                context.finishCallBack = finishCallBack;
                MonoSingletonBase<PopWinManager>.Instance.Show_Auto(context.window, context);
            }
            else if (itemId == 2)
            {
                GiftPackContext context = Singleton<GiftPackModel>.Instance.GetContext(
                    14);
                context.buySuccessCallBack = buySuccessCallBack;
                context.finishCallBack = finishCallBack;
                MonoSingletonBase<PopWinManager>.Instance.Show_Auto(context.window, context);
            }
            else if (itemId == 3)
            {
                GiftPackContext context = Singleton<GiftPackModel>.Instance.GetContext(
                    12);
                context.buySuccessCallBack = buySuccessCallBack;
                context.finishCallBack = finishCallBack;
                MonoSingletonBase<PopWinManager>.Instance.Show_Auto(context.window, context);
            }
            else
            {
                GiftPackContext context = Singleton<GiftPackModel>.Instance.GetContext(
                    4);
                context.buySuccessCallBack = buySuccessCallBack;
                context.finishCallBack = finishCallBack;
                MonoSingletonBase<PopWinManager>.Instance.Show_Auto(context.window, context);
            }
        }
        else if (status == 3) //新礼包逻辑
        {
            // The new logic offers pack 1 until it is bought. After that only items 1 to 3 get a
            // tip; other ids show nothing and finishCallBack is not invoked.
            int threeYuanId = 1;

            if (!ShopModel.IsBought(threeYuanId.ToString()))
            {
                GiftPackContext context = Singleton<GiftPackModel>.Instance.GetContext(threeYuanId);
                context.buySuccessCallBack = buySuccessCallBack;
                context.finishCallBack = finishCallBack;
                MonoSingletonBase<PopWinManager>.Instance.Show_Auto(context.window, context);
            }
            else
            {
                if (itemId == 1)
                {
                    Tip("金币不足", finishCallBack);
                }
                else if (itemId == 2)
                {
                    Tip("宝石不足", finishCallBack);
                }
                else if (itemId == 3)
                {
                    Tip("体力不足", finishCallBack);
                }
            }
        }
    }
    
    /// <summary>
    /// 是否需要自动打开 购买特权时装
    /// </summary>
    public bool IsTeQuanShiZhuangKaiQiByDefalut()
    {
        // True only when pack 4's popRule is 3, the same condition as the new logic branch in
        // ShowGiftPackResource_Type4.
        int giftPackId = 4;
        int status = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popRule");
        if (status == 3)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 检查 尊享礼包是否需要替换
    /// </summary>
    public bool CheckZunXiangLiBaoChange()
    {        
        int giftPackId = 4;
        // Performs the same test as IsTeQuanShiZhuangKaiQiByDefalut: true only for pack 4 popRule
        // 3.
        int status = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popRule");
        if (status == 3)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 关卡内资源不足购买弹出的四合一礼包
    /// </summary>
    public void ShowGiftPackSuggest_Type4(LevelItemContext levelItemContext)
    {
        // Acts only while the select-level page is open; on any other page the call does nothing.
        if (MonoSingletonBase<ContextMgr>.Instance.UI.Page!="SelectLevelUI")
        {
            return;
        }
        
        int giftPackId = 4;
        int status = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popRule");

        // When the pack is off, the player is sent straight to the suggested page, preset to the
        // suggested item.
        if (status == 0
            || !Singleton<PayControlJsonData>.Instance.GetChargingShow())
        {
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.PreSetPage(levelItemContext.SuggestItemId);
            MonoSingletonBase<ContextMgr>.Instance.UI.SetPage(levelItemContext.SuggestToPage);
        }
        else if (status == 1)
        {
            // In status 1, an unbought suggested pack queues the refresh-and-equip for this level
            // and then runs the suggestion popup logic. An owned pack refreshes at once.
            if (ShopModel.IsBought(levelItemContext.SuggestGiftPackId.ToString()) == false)
            {
                //选择角色界面购买
                //1.先刷新选择角色界面
                ShowSequenceMgr.Instance.Push(
                    MonoSingletonBase<ContextMgr>.Instance.SelectLevel.RefreshAndEquip, levelItemContext.Level);

                Singleton<PayControl>.Instance.ShowGiftPackSuggest(levelItemContext.SuggestGiftPackId);
            }
            else
            {
                MonoSingletonBase<ContextMgr>.Instance.SelectLevel.RefreshAndEquip(levelItemContext.Level);
            }
        }
        else if (status == 3)
        {
            // In status 3 the page is preset first, then the suggestion runs and the page switch
            // is queued after it. An owned pack refreshes instead of switching.
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.PreSetPage(levelItemContext.SuggestItemId);
            
            //礼包不拥有
            if (ShopModel.IsBought(levelItemContext.SuggestGiftPackId.ToString()) == false)
            {
                Singleton<PayControl>.Instance.ShowGiftPackSuggest(levelItemContext.SuggestGiftPackId);
                ShowSequenceMgr.Instance.Push(MonoSingletonBase<ContextMgr>.Instance.UI.PushSetPage,
                    levelItemContext.SuggestToPage);
            }
            else
            {
                MonoSingletonBase<ContextMgr>.Instance.SelectLevel.RefreshAndEquip(levelItemContext.Level);
            }
        }

    }
    
    
    //因为资源不足弹出的礼包ID 客户端是自己确定的 并没有json数据 但是报告需要统计到服务器 给客户端一个返回ID
    public int GetGiftPackSuggestGiftPackId_Type4(int giftPackId)
    {
        // Returns the pack id to report, following the same status switch as
        // ShowGiftPackSuggest_Type4. Off or status 0 gives 0, status 1 passes giftPackId through,
        // and status 3 maps any non-zero id to 1. For example, id 5 with status 3 returns 1; other
        // statuses return 0.
        int suggestId = 4;
        int status = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(suggestId, "popRule");

        if (status == 0
            || !Singleton<PayControlJsonData>.Instance.GetChargingShow())
        {
            return 0;
        }
        else if (status == 1)
        {
            return giftPackId;
        }
        else if (status == 3)
        {
            if (giftPackId == 0)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// 雷神之锤礼包
    /// </summary>
    /// <returns></returns>
    public string ShowGiftPack_Type5()
    {
        // Returns "free", "notfree1", "notfree2" or null. The result is meant for
        // ShowLeiShenZhiBiHuGiftPackFree or ShowLeiShenZhiBiHuGiftPackNotFree, which record the
        // per-level flags read here.
        if (Singleton<PayControlJsonData>.Instance.GetChargingShow() == false)     return null;
        int giftPackId = 5;
        int id = 6;
        int id2 = 9;

        int level = GlobalVarMgr.CurLevel;
        string freeShow =
            Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId, "freeGiftsPopLocation");
        // The free offer is checked first and wins. It applies when the current level is in
        // freeGiftsPopLocation and the level's LeiShenFreeGetted entry is not yet true.
        if (freeShow != string.Empty && freeShow != "0")
        {
            string[] freeLevel = GetStringArray(freeShow);
            if (freeLevel.Contains(level.ToString()))
            {
                Dictionary<int, string> freeGettedDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("LeiShenFreeGetted");
                // The level must already be a key in the returned dictionary, since the indexer
                // throws on a missing key.
                bool hasShowed = freeGettedDict[level].ToBool();
                if (hasShowed == false)
                {
                    return "free";
                }    
            }
        }

        string str =
            Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId, "popLocation");
        if (str != string.Empty && str != "0")
        {
            string[] fixLevel = GetStringArray(str);

            foreach (string s in fixLevel)
            {
                Debug.LogWarning(s);
            }
            if (fixLevel.Contains(level.ToString()))
            {
                Debug.LogWarning(id.ToString() + " " + ShopModel.IsBought(id.ToString()));
                // Paid offers apply only while pack 6 is unbought. popRule 1 returns "notfree1"
                // once per level, gated by LeiShenNotFreeShowed, while popRule 2 returns
                // "notfree2" every time.
                if (ShopModel.IsBought(id.ToString()) == false)
                {
                    int pay = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popRule");

                        Dictionary<int, string> notFreeShowedDict =
                            Singleton<DBMgr>.Instance.GetPublicInfoDict("LeiShenNotFreeShowed");
                        bool hasShowed = notFreeShowedDict[level].ToBool();
                        if (pay == 1)
                        {
                            if (hasShowed == false)
                            {
                                return "notfree1";
                            }
                        }
                        else if (pay == 2)
                        {
                            return "notfree2";
                        }
                }
            }
        }
        return null;
    }


    /// <summary>
    /// 雷神之锤免费
    /// </summary>
    public void ShowLeiShenZhiBiHuGiftPackFree()
    {
        int giftPackId = 5;
        int id = 6;
        int id2 = 9;

        int level = GlobalVarMgr.CurLevel;

        //设置所有关卡请求过
        Singleton<DBMgr>.Instance.SavePublicInfo("LeiShenFreeGetted", level, "True");
        
        
        // The game stays paused until finishCallBack resumes it, after playing the lightning skill
        // with the argument 10.
        GameController.Instance.PauseGame(true);
        GiftPackContext context = Singleton<GiftPackModel>.Instance.GetContext(id);

        context.isFree = true;
        // Each award is built from a comma-separated string parsed by
        // GiftPackModel.GetAwardsContext, and AddAwards is called after all three are set.
        context.award1 = GiftPackModel.GetAwardsContext("4205,0,4205,陀螺绞杀");
        context.award2 = GiftPackModel.GetAwardsContext("2001,1,2001,磁铁x1");
        context.award3 = GiftPackModel.GetAwardsContext("2000,1,2000,护盾x1");
        context.AddAwards();
        context.otherDesc1 = "装备陀螺绞杀即可获得强力技能";
        context.otherDesc2 = "免费体验";
        string getButtonDesc1 = GetRepalceContent(Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
            "freeGiftsSButtonShow"), id);
        // The configured button text replaces the context's own text only when it is non-empty.
        context.getBtnText = getButtonDesc1 == string.Empty ? context.getBtnText : getButtonDesc1;
        context.tip = string.Empty;
        context.finishCallBack = () =>
        {
            RoleController.Instance.roleSkill.PlayLeidian(10); 
                GameController.Instance.ResumeGame();
            
        };

        // The window index is id2 - 1, so pack window 9 sits at index 8. A countdown of -1 is set
        // on its CountDownAndShow child.
        context.window = MonoSingletonBase<PopWinManager>.Instance.GiftPacks[id2 - 1];
        context.window.GetComponentInChildren<CountDownAndShow>(true).countDownSeconds = -1;
        PanelGameControl.Instance.StartCoroutine(PanelGameControl.Instance.GiftAnimation());
        // The popup opens only when PanelGameControl reports that the gift animation has finished.
        PanelGameControl.Instance.animationFinishCallBack = () =>
        {
            MonoSingletonBase<PopWinManager>.Instance.Show_Auto(context.window, context);
        };
    }
    
    /// <summary>
    /// 雷神之锤非免费
    /// </summary>
    public void ShowLeiShenZhiBiHuGiftPackNotFree(string showType)
    {
        int giftPackId = 5;
        int id = 6;
        int id2 = 9;

        int level = GlobalVarMgr.CurLevel;
        // Only "notfree1" is recorded for the level; a "notfree2" offer is left unrecorded so it
        // can repeat.
        if (showType == "notfree1")
        {
            Singleton<DBMgr>.Instance.SavePublicInfo("LeiShenNotFreeShowed", level, "True");
        }

        GiftPackContext context = Singleton<GiftPackModel>.Instance.GetContext(id);

        int closeButton = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "closeButton");
        string content1 = GetRepalceContent(Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
            "chargeHint"), id);
        // The charge hint falls back to the context's tip when the configured text comes out
        // empty. The button text is always replaced, even with an empty result.
        context.tip = content1 == string.Empty ? context.tip : content1;
        context.getBtnText = GetRepalceContent(Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
            "buttonShow"), id);

        GameController.Instance.PauseGame(true);
        // A purchase plays the lightning skill. Resuming the game is left to finishCallBack, so it
        // happens whether or not the player buys.
        context.buySuccessCallBack = () =>
        {
            RoleController.Instance.roleSkill.PlayLeidian(10);
        };
        context.finishCallBack = () =>
        {
                GameController.Instance.ResumeGame();
            
        };
        

        context.window = MonoSingletonBase<PopWinManager>.Instance.GiftPacks[id2 - 1];
        // closeButton 0 sets the window's countdown to 0 seconds; any other value sets 3 seconds.
        if (closeButton == 0)
        {
            context.window.GetComponentInChildren<CountDownAndShow>(true).countDownSeconds = 0;
        }
        else
        {
            context.window.GetComponentInChildren<CountDownAndShow>(true).countDownSeconds = 3;
        }

        PanelGameControl.Instance.StartCoroutine(PanelGameControl.Instance.GiftAnimation());
        PanelGameControl.Instance.animationFinishCallBack = () =>
        {
            MonoSingletonBase<PopWinManager>.Instance.Show_Auto(context.window, context);
        };
    }

    /// <summary>
/// 紅黃治療礼包
/// </summary>
    public void ShowGiftPack_Type6()
    {
        // Offers pack 7 during a run while it is unbought. Levels below popLocationA use the
        // popLocationB rule, and the rest use popLocationC.
        if (Singleton<PayControlJsonData>.Instance.GetChargingShow() == false)     return;
        
        int giftPackId = 6;
        int id = 7;
        int id2 = 9;

        int level = GlobalVarMgr.CurLevel;

        if (Singleton<PayControlJsonData>.Instance.GetChargingShow())
        {
            int initLevel = Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(
                giftPackId, "popLocationA").ToInt();
            string replaceLocation = Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(
                giftPackId, "popLocationB");
        
            string normalLocation = Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
                "popLocationC");
            if (ShopModel.IsBought(id.ToString()) == false)
            {
                if (level < initLevel)
                {
                    ShowGiftPack_Type6Sub(replaceLocation);
                }
                else
                {
                    ShowGiftPack_Type6Sub(normalLocation);
                }
            }
        }
    }

    /// <summary>
    /// A rule of "0" or an empty string means no popup. A rule containing "%" is a chance, and
    /// anything else is a list of levels.
    /// </summary>
    private void ShowGiftPack_Type6Sub(string popLocation)
    {
        int level = GlobalVarMgr.CurLevel;

        if (popLocation == "0" || popLocation==string.Empty)
        {
            return;
        }

        //40%
        if (popLocation.Contains("%"))
        {
            // The percent sign is replaced and the rest parsed, then divided by 100. A value read
            // as 40 gives 0.4, so the pack shows when the draw from Random.Range(0, 1f) is at or
            // below 0.4.
            float probability = popLocation.Replace('%', '\x00').ToFloat() / 100f;
            float randNum = UnityEngine.Random.Range(0, 1f);

            if (randNum <= probability)
            {
                ShowGiftPack_Type6SubSub();   
            }
        }
        //3,5,6,8,8
        else
        {
            // Levels are compared as strings, so the current level 5 matches only an entry that is
            // exactly "5".
            string[] fixLevel = GetStringArray(popLocation);
            if (fixLevel.Contains(level.ToString()))
            {
                ShowGiftPack_Type6SubSub();
            }
        
        }
    }

    private void ShowGiftPack_Type6SubSub()
    {
       
        int giftPackId = 6;
        int id = 7;
        int id2 = 9;
        
        int level = GlobalVarMgr.CurLevel;
        int popRule=Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popRule");
            
        
       
        Dictionary<int, string> hasShowedDict =
            Singleton<DBMgr>.Instance.GetPublicInfoDict("HongHuangShowed");
        // The flag is read before it is saved, so hasShowed still reflects the state before this
        // call. popRule 1 therefore shows once per level, while popRule 2 shows every time.
        bool hasShowed = hasShowedDict[level].ToBool();
            
            
        //红黄治疗如果是第1种弹框则永第一关显示一次
        if (hasShowed == false)
        {
            Singleton<DBMgr>.Instance.SavePublicInfo("HongHuangShowed", level, "True");    
        }
            
            
        if (popRule == 1)
        {
            if (hasShowed == false)
            {
                ShowHongHuangZhiLiGiftPack();
            }    
        }
        else if (popRule == 2)
        {
            ShowHongHuangZhiLiGiftPack();
        }
    }


    void ShowHongHuangZhiLiGiftPack()
    {
        int giftPackId = 6;
        int id = 7;
        int id2 = 9;

        int level = GlobalVarMgr.CurLevel;

        // Both the hint and the button text are filled using the context's own giftPackId for the
        // name and price placeholders.
        GiftPackContext context = Singleton<GiftPackModel>.Instance.GetContext(id);
        string content1 = GetRepalceContent(Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
            "chargeHint"), context.giftPackId);
        context.tip = content1 == string.Empty ? context.tip : content1;
        context.getBtnText = GetRepalceContent(Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
            "buttonShow"), context.giftPackId);

        // The game is paused before the window opens, and finishCallBack resumes it. A purchase
        // also turns on the healing skill through PlayHongHuang(true).
        GameController.Instance.PauseGame(true);
        context.buySuccessCallBack = () =>
        {
            RoleController.Instance.roleSkill.PlayHongHuang(true);
        };
        context.finishCallBack = () =>
        {
            
                GameController.Instance.ResumeGame();
            
        };

        context.window = MonoSingletonBase<PopWinManager>.Instance.GiftPacks[id2 - 1];
        context.window.GetComponentInChildren<CountDownAndShow>(true).countDownSeconds = 0;
        // Unlike the pack 5 popups, this window opens at once, with no gift animation first.
        MonoSingletonBase<PopWinManager>.Instance.Show_Auto(context.window, context);
    }

    /// <summary>
    /// 经过几次点击可以复活
    /// </summary>
    /// <returns></returns>
    public int GetType7_FreeReviveNum()
    {
        int giftPackId = 7;
        
        // Returns pack 7's freeReviveNum setting unchanged.
        int freeReviveNum =
            Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "freeReviveNum");
        return freeReviveNum;
    }

    /// <summary>
    /// 获得按钮的显示
    /// </summary>
    /// <param name="isPay">是否付费</param>
    /// <returns></returns>
    public string GetType7_ReviveButtonShow(bool isPay)
    {
        int giftPackId = 7;
        int id = 9;

        // The paid text is pack 7's buttonShow, with pack 9's title and price filled in. The free
        // text is freeReviveButtonShow, used as is.
        if (isPay)
        {
            float cost = GiftPackModel.GetCost(id);
            return GetRepalceContent(Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
                "buttonShow"), id);
        }
        else
        {
            return Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
                "freeReviveButtonShow");
        }
    }
    
    public string GetType7_ReviveTip(bool isPay)
    {
        int giftPackId = 7;
        int id = 9;

        // The paid hint is pack 7's chargeHint with pack 9's title and price. The free hint is a
        // fixed rich-text string using a color tag.
        if (isPay)
        {
            float cost = GiftPackModel.GetCost(id);
            return GetRepalceContent(Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
                "chargeHint"), id);
        }
        else
        {
            return "复活立即<color=#00ff00ff>“宇宙之力”</color>";
        }
    }

    /// <summary>
    /// 复活
    /// </summary>
    /// <param name="isPay"></param>
    public void Type7_Reborn(bool isPay)
    {
        int giftPackId = 7;
        int id = 9;
        
        // A free revive calls Reborn directly. A paid revive follows chargeType: 1 is real payment
        // of pack 9 with the death panel's PayCallBack, and 2 spends gems. Other values do
        // nothing.
        if (isPay == false)
        {
            GameUIControl.Instance.scPanelDeathControl.Reborn();
            
        }
        else
        {
            //是付费方式
            int chargeType =
                Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "chargeType");
            if (chargeType == 1)
            {
                PayBuildPayManage.Instance.Pay(id,GameUIControl.Instance.scPanelDeathControl.PayCallBack);
            }
            else if (chargeType == 2)
            {
                int itemId = 2;
                int gemCost = 40;
                // Spends 40 of item 2 when at least 40 are held. For example, 55 leaves 15 and
                // revives, while 30 opens the shortage flow for item 2 without reviving.
                if (ItemUtil.Get(itemId) >= gemCost)
                {
                    ItemUtil.Add(itemId, -gemCost);
                    GameUIControl.Instance.scPanelDeathControl.Reborn();
                }
                else
                {
                    ShowGiftPackResource_Type4(itemId);
                }
                
            }
            
            
        }
    }

    public bool Type7_isMoneyPay()
    {
        int giftPackId = 7;

        int chargeType =
            Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "chargeType");
        // True only for chargeType 1, the real-payment path in Type7_Reborn.
        if (chargeType==1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Like ShowGiftPack_Type6, but with no ownership check. Levels below popLocationA use
    /// popLocationB, and the rest use popLocationC.
    /// </summary>
    public void ShowGiftPack_Type8()
    {
        int giftPackId = 8;
        int level = GlobalVarMgr.CurLevel;

        if (Singleton<PayControlJsonData>.Instance.GetChargingShow())
        {
            int limitLevel = Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(
                giftPackId, "popLocationA").ToInt();
            string normalLocation = Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(
                giftPackId, "popLocationB");
            string limitLocation = Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
                "popLocationC");

            if (level < limitLevel)
            {
                ShowGiftPack_Type8Sub(normalLocation);
            }
            else
            {
                ShowGiftPack_Type8Sub(limitLocation);
            }
        }
    }

    /// <summary>
    /// Uses the same rule format as ShowGiftPack_Type6Sub: "0" or empty means off, "%" means a
    /// chance, and anything else is a level list.
    /// </summary>
    private void ShowGiftPack_Type8Sub(string popLocation)
    {
        int level = GlobalVarMgr.CurLevel;

        if (popLocation == "0" || popLocation==string.Empty)
        {
            return;
        }

        //40%
        if (popLocation.Contains("%"))
        {
            float probability = popLocation.Replace('%', '\x00').ToFloat() / 100f;
            float randNum = UnityEngine.Random.Range(0, 1f);

            if (randNum <= probability)
            {
                ShowGiftPack_Type8SubSub();   
            }
        }
        //3,5,6,8,8
        else
        {
            string[] fixLevel = GetStringArray(popLocation);
            if (fixLevel.Contains(level.ToString()))
            {
                ShowGiftPack_Type8SubSub();
            }
        
        }
    }

    private void ShowGiftPack_Type8SubSub()
    {
        int giftPackId = 8;
        
        int level = GlobalVarMgr.CurLevel;
        int popRule = Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popRule");

        Dictionary<int, string> hasShowedDict =
            Singleton<DBMgr>.Instance.GetPublicInfoDict("DaManGuanNotFreeShowed");
        // popRule 1 configures the offer only if the level's shown flag is still false. popRule 2
        // configures it every time, as long as the level's DaManGuanNotFreeBuyed entry does not
        // read true.
        bool hasShowed = hasShowedDict[level].ToBool();

            if (popRule == 1)
            {
                if (hasShowed == false)
                {
                    SetDaManGuan();
                }    
            }
            else if (popRule == 2)
            {
                Dictionary<int, string> hasBuyedDict =
                    Singleton<DBMgr>.Instance.GetPublicInfoDict("DaManGuanNotFreeBuyed");
                bool hasBuyed = hasBuyedDict[level].ToBool();
                if (!hasBuyed)
                {
                    SetDaManGuan();
                }
            }
    }

    /// <summary>
    /// Does not open a window. It marks the level as shown and prepares the run's reward panel for
    /// buying everything.
    /// </summary>
    void SetDaManGuan()
    {
        int level = GlobalVarMgr.CurLevel;
        Dictionary<int, string> hasShowedDict =
            Singleton<DBMgr>.Instance.GetPublicInfoDict("DaManGuanNotFreeShowed");
        bool hasShowed = hasShowedDict[level].ToBool();

        if (hasShowed == false)
        {
            //只要弹出标记了本关卡已弹出
            Singleton<DBMgr>.Instance.SavePublicInfo("DaManGuanNotFreeShowed", level, "True");    
        }

        int giftPackId = 8;
        int id = 10;
        
        
        
        // Enables buy-all on the reward panel, then sets its receive button text and its tip text
        // from pack 8's config, with pack 10's title and price filled in.
        GameUIControl.Instance.scPanelRewardControl.CanBuyAll = true;

        float cost0 = GiftPackModel.GetCost(id);
        string content0 =
            GetRepalceContent(
                Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
                    "chargeHint"), id);
        string buttonDesc = GetRepalceContent(
            Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
                "buttonShow"), id);

        GameUIControl.Instance.scPanelRewardControl.textReceive.text = buttonDesc;
        GameUIControl.Instance.scPanelRewardControl.textTips.text = content0;
    }
    
    /// <summary>
    /// 替换礼包常量内容
    /// </summary>
    public static string GetRepalceContent(string content, int giftPackId)
    {
        float cost = GiftPackModel.GetCost(giftPackId);
        string title = GiftPackModel.GetTitle(giftPackId);
        return content.Replace("${name}",title).Replace("${yuan}",cost.ToString());
    }

    /// <summary>
    /// Strips the enclosing braces with TrimBoth and splits on commas, so "{3,5,8}" is meant to
    /// give 3, 5 and 8. Spaces are kept, which stops entries such as " 5" from matching a level.
    /// </summary>
    public static string[] GetStringArray(string content)
    {
        content = content.TrimBoth("{", "}");
        return content.Split(',');
    }

    /// <summary>
    /// The popup is shown only when CheckShowSelectLevelGiftPack_Type9 allows it for the same
    /// UIType.
    /// </summary>
    public void ShowGiftPack_Type9(int UIType )
    {
        if (CheckShowSelectLevelGiftPack_Type9(UIType))
        {
            ShowGHDLLB(UIType);    
        }
    }

    /// <summary>
    /// UIType 0 uses the part-award counters and flags, and UIType 1 the activity-award ones; any
    /// other UIType passes only under popRule 4. popRule 1 allows only the first showing, 2 odd
    /// showings while unbought, 3 any showing while unbought, and 4 always. Other values and
    /// charging off give false.
    /// </summary>
    public bool CheckShowSelectLevelGiftPack_Type9(int UIType)
    {
        int giftPackId = 9;
        
        if (Singleton<PayControlJsonData>.Instance.GetChargingShow())
        {
            int popRule= Singleton<PayControlJsonData>.Instance.GetIntOfSpecialGiftsMap(giftPackId, "popRule");
            if (popRule == 0)
            {
                return false;
            }
            else if (popRule == 1)
            {
                if (UIType == 0 && GlobalVarMgr.showPartAwardsCount == 1)
                {
                    return true;
                }
                if (UIType == 1 && GlobalVarMgr.showActivityAwardsCount == 1)
                {
                    return true;
                }
            }
            else if (popRule == 2)
            {
                if (UIType == 0 && GlobalVarMgr.showPartAwardsCount % 2 == 1 &&
                    GlobalVarMgr.isBuyedPartAwards == false)
                {
                    return true;
                }
                if (UIType == 1 && GlobalVarMgr.showActivityAwardsCount % 2 == 1 &&
                    GlobalVarMgr.isBuyedActivityAwards == false)
                {
                    return true;
                }
            }
            else if (popRule == 3)
            {
                if (UIType == 0 && GlobalVarMgr.isBuyedPartAwards == false)
                {
                    return true;
                }
                if (UIType == 1 && GlobalVarMgr.isBuyedActivityAwards == false)
                {
                    return true;
                }
            }
            else if (popRule == 4)
            {
                return true;
            }
            return false;
        }

        return false;
    }

    void ShowGHDLLB(int UIType)
    {
        int giftPackId = 9;
        int contextId = 12;
        
        // The popup uses context 12. A purchase sets the matching bought flag, which stops popRule
        // 2 and 3 from offering it again for that UIType.
        GiftPackContext context = Singleton<GiftPackModel>.Instance.GetContext(contextId);
        context.buySuccessCallBack = () =>
        {
            if (UIType == 0)
            {
                GlobalVarMgr.isBuyedPartAwards = true;
            }
            else if (UIType == 1)
            {
                GlobalVarMgr.isBuyedActivityAwards = true;
            }
        };
        // The window is taken directly at index 10 of GiftPacks. The button text is pack 9's
        // buttonShow, filled with context 12's title and price.
        context.window = MonoSingletonBase<PopWinManager>.Instance.GiftPacks[10];
        context.getBtnText = GetRepalceContent(
            Singleton<PayControlJsonData>.Instance.GetStringOfSpecialGiftsMap(giftPackId,
                "buttonShow"), contextId);
        MonoSingletonBase<PopWinManager>.Instance.Show_Auto(context.window, context);
    }
    
   
}
