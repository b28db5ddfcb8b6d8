/*
 * View model for the main screen. Its bindable properties feed the role purchase panel, the gift
 * buttons and the mode entries, and its public methods are the screen's button handlers. The
 * constructor registers the instance as ContextMgr.Main and sets the gift flags. OnShow either
 * plays a cover intro, on a first launch before level 1 is cleared, or calls DoShow directly.
 * UpdateRole fills the purchase fields from a RoleInfo. BuyBtn and isHaveRole then read PayType
 * and IsBuy to choose between spending gold, spending gems or opening a gift pack.
 */
using System.Collections.Generic;
using CustomET;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class MainUIContext : Context
    {
        //是否显示无尽
        private readonly Property<bool> isOpenWujinProperty = new Property<bool>();
        /// <summary>
        /// Set by UpdateRole to whether level 7 has been passed.
        /// </summary>
        public bool IsOpenWujin
        {
            get { return this.isOpenWujinProperty.Value; }
            set { this.isOpenWujinProperty.Value = value; }
        }
        //是否显示寻宝
        private readonly Property<bool> isOpenFindGemProperty = new Property<bool>();
        /// <summary>
        /// Set by UpdateRole to whether level 10 has been passed.
        /// </summary>
        public bool IsOpenFindGem
        {
            get { return this.isOpenFindGemProperty.Value; }
            set { this.isOpenFindGemProperty.Value = value; }
        }

        //双倍宝石砖石
        private readonly Property<bool> Gift1Property = new Property<bool>();
        /// <summary>
        /// Set by UpdateGiftBtn: shown only while shop item "3" is unbought and the charging
        /// display is enabled.
        /// </summary>
        public bool Gift3
        {
            get { return this.Gift3Property.Value; }
            set { this.Gift3Property.Value = value; }
        }

        //越级挑战
        private readonly Property<bool> Gift2Property = new Property<bool>();
        /// <summary>
        /// Set by UpdateGiftBtn with the same rule as Gift3, but for shop item "2".
        /// </summary>
        public bool Gift2
        {
            get { return this.Gift2Property.Value; }
            set {
                this.Gift2Property.Value = value; }
        }

        //伙伴召唤
        private readonly Property<bool> Gift3Property = new Property<bool>();
        /// <summary>
        /// Set by UpdateGiftBtn from shop item "1" alone; the charging display setting does not
        /// affect it.
        /// </summary>
        public bool Gift1
        {
            get { return this.Gift1Property.Value; }
            set {
                this.Gift1Property.Value = value; }
        }

        //是否展示客服
        private readonly Property<bool> ShowTelProperty = new Property<bool>();
        /// <summary>
        /// True when the configured gifts type is anything other than 0.
        /// </summary>
        public bool ShowTel
        {
            get { return this.ShowTelProperty.Value; }
            set { this.ShowTelProperty.Value = value; }
        }

        //解锁价格
        private readonly Property<int> payProperty = new Property<int>();
        /// <summary>
        /// Price shown for the current role: ZhaohuanCost while the player level is below the
        /// role's BuyLevel, GoldCost from then on.
        /// </summary>
        public int Pay
        {
            get { return this.payProperty.Value; }
            set { this.payProperty.Value = value; }
        }

        //解锁价格类型
        private readonly Property<int> payTypeProperty = new Property<int>();
        /// <summary>
        /// Currency choice that BuyBtn and isHaveRole switch on: 1 means gold, 2 means gems (item
        /// 2), and 3 means the role is sold through a gift pack.
        /// </summary>
        public int PayType
        {
            get { return this.payTypeProperty.Value; }
            set { this.payTypeProperty.Value = value; }
        }

        //显示默认比例

        private readonly Property<bool> isOnProperty = new Property<bool>();
        /// <summary>
        /// Reset to false every time DoShow runs.
        /// </summary>
        public bool IsOn
        {
            get { return this.isOnProperty.Value; }
            set { this.isOnProperty.Value = value; }
        }

        //解锁说明
        private readonly Property<string> payDecProperty = new Property<string>();
        public string PayDec
        {
            get { return this.payDecProperty.Value; }
            set { this.payDecProperty.Value = value; }
        }

        //是否已被购买
        private readonly Property<bool> isBuyProperty = new Property<bool>();
        /// <summary>
        /// True while the role's Level is 0, meaning it still has to be acquired; isHaveRole blocks
        /// mode entry in that case.
        /// </summary>
        public bool IsBuy
        {
            get { return this.isBuyProperty.Value; }
            set { this.isBuyProperty.Value = value; }
        }

        //角色名称
        private readonly Property<string> NameProperty = new Property<string>();
        public string Name
        {
            get { return this.NameProperty.Value; }
            set { this.NameProperty.Value = value; }
        }

        //购买窗口是否开启
        private readonly Property<bool> BuyWinProperty = new Property<bool>();
        /// <summary>
        /// Opened by isHaveRole for PayType 1 and 2, and closed by CloseBuyWin at the start of
        /// BuyBtn.
        /// </summary>
        public bool BuyWin
        {
            get { return this.BuyWinProperty.Value; }
            set { this.BuyWinProperty.Value = value; }
        }

        //技能效果说明
        private readonly Property<string> SkillDecProperty = new Property<string>();
        public string SkillDec
        {
            get { return this.SkillDecProperty.Value; }
            set { this.SkillDecProperty.Value = value; }
        }

        //人物祝福描述
        private readonly Property<string> Gift1DecProperty = new Property<string>();
        public string Gift1Dec
        {
            get { return this.Gift1DecProperty.Value; }
            set { this.Gift1DecProperty.Value = value; }
        }

        //角色属性描述
        private readonly Property<string> Gift2DecProperty = new Property<string>();
        public string Gift2Dec
        {
            get { return this.Gift2DecProperty.Value; }
            set { this.Gift2DecProperty.Value = value; }
        }



        //初始化
        public MainUIContext()
        {
            // Registers this instance as the shared main context before the gift flags are
            // computed.
            MonoSingletonBase<ContextMgr>.Instance.Main = this;
            UpdateGiftBtn();
        }

        /// <summary>
        /// Returns true when entry 1 of the stored "AllLevelData" converts to 0, which is the state
        /// the intro check treats as the first level not yet cleared. The dictionary indexer throws
        /// if key 1 is absent.
        /// </summary>
        private bool CheckDiYiGuanWeiTongGuo()
        {
            Dictionary<int, string> getLvData = Singleton<DBMgr>.Instance.GetPublicInfoDict("AllLevelData");           
            if(ExtensionTool.ToInt(getLvData[1]) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the guide only when the pay config enables it; GuideClose is the inverse of
        /// GetUseGuide.
        /// </summary>
        public override void OnShow()
        {
            GuideControl.Instance.GuideClose =
                !Singleton<PayControlJsonData>.Instance.GetUseGuide();

            // The intro runs only when both conditions hold. Clearing isFirstOpenGame in the next
            // lines sends later shows straight to DoShow.
            if (CheckDiYiGuanWeiTongGuo() && GlobalVarMgr.isFirstOpenGame)
            {
                // The main role stays hidden during the intro; DoShow reactivates it.
                MonoSingletonBase<MainRoleManager>.Instance.gameObject.SetActive(false);
                GlobalVarMgr.isFirstOpenGame = false;
                MonoSingletonBase<UIControllerMono>.Instance.Cover.gameObject.SetActive(true);
                MonoSingletonBase<UIControllerMono>.Instance.Cover.Hide(3);

                if (Singleton<PayControl>.Instance.IsDirectIntoRunScene())//直接进入赛车第一关
                {
                    // When the direct-run setting is on, the cover's afterHide callback goes to
                    // the run scene instead of DoShow, so the main screen is not shown through
                    // this path.
                    MonoSingletonBase<UIControllerMono>.Instance.Cover.afterHide = Singleton<PayControl>.Instance.DirectIntoRunScene;
                }
                else
                {
                    MonoSingletonBase<UIControllerMono>.Instance.Cover.gameObject.SetActive(true);
                        // Otherwise the main screen is shown through DoShow once the cover's
                        // afterHide callback fires.
                        MonoSingletonBase<UIControllerMono>.Instance.Cover.afterHide = DoShow;
                }
                
            }
            else
            {
                DoShow();
            }
        }

        /// <summary>
        /// Shared ending of both OnShow paths: it restores the main role, shows gift pack type 1,
        /// checks the egg activity, then runs the base show and clears IsOn.
        /// </summary>
        private void DoShow() {
            MonoSingletonBase<MainRoleManager>.Instance.gameObject.SetActive(true);
            Singleton<PayControl>.Instance.ShowGiftPack_Type1();
            ActivityEggMono.CheckShow();
            base.OnShow();
            this.IsOn = false;
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        //更新角色信息
        public void UpdateRole(RoleInfo info)
        {
            this.IsBuy = (info.Level == 0);
            this.Pay = MonoSingletonBase<ContextMgr>.Instance.UI.Level < info.BuyLevel ? info.ZhaohuanCost : info.GoldCost;
            this.PayType = info.ZhaohuanCostType == 2 ? (MonoSingletonBase<ContextMgr>.Instance.UI.Level < info.BuyLevel ? 2 : 1) : 3;
            // BuyDec is a format string whose {0} receives BuyLevel.
            this.PayDec = string.Format(info.BuyDec, info.BuyLevel);
            this.Name = info.Name;
            // PropConfig supplies a format text for the gift's prop id; {0} receives the gift
            // count. The indexer requires the id to exist in PropConfig.
            this.Gift1Dec = string.Format(Singleton<ConfigData>.Instance.PropConfig[info.Gift1], info.Gift1Count);
            this.Gift2Dec = string.Format(Singleton<ConfigData>.Instance.PropConfig[info.Gift2], info.Gift2Count);
            this.IsOpenWujin = Singleton<SelectLevelModel>.Instance.IsPassLevel(7);
            this.IsOpenFindGem = Singleton<SelectLevelModel>.Instance.IsPassLevel(10);
        }

        /// <summary>
        /// Called from the constructor; it recomputes every gift button flag from the shop purchase
        /// state and the pay config.
        /// </summary>
        public void UpdateGiftBtn()
        {
            this.Gift1 = !ShopModel.IsBought("1");
            this.Gift2 = !ShopModel.IsBought("2") && Singleton<PayControlJsonData>.Instance.GetChargingShow();
            this.Gift3 = !ShopModel.IsBought("3") && Singleton<PayControlJsonData>.Instance.GetChargingShow();
            this.ShowTel = (Singleton<PayControlJsonData>.Instance.GetGiftsType() != 0);
        }

        //购买
        public void BuyBtn()
        {
            RoleInfo curInfo = Singleton<RoleModel>.Instance.GetCurRoleInfo();
            // A role with Level above 0 is already owned, so nothing is charged.
            if (curInfo.Level > 0)
            {
                return;
            }
            // The window closes before any branch runs, including the branches that only open a
            // gift pack.
            this.CloseBuyWin();

            if (PayType == 1)
            {
                if (curInfo.GoldCost <= MonoSingletonBase<ContextMgr>.Instance.UI.Gold)
                {
                    // Gold is spent as a negative ItemUtil add. Then the role is saved and the
                    // "ShowEffect" event is dispatched with 2.
                    ItemUtil.Add(Item.Gold, -curInfo.GoldCost);
                    Singleton<RoleModel>.Instance.SaveRoleBug(curInfo);
                    Singleton<EventDispatcher>.Instance.Dispatch("ShowEffect", 2);
                }
                else
                {

                    // Not enough gold: the resource gift pack for currency 1 opens, with BuyBtn
                    // handed over as its callback.
                    Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(1,this.BuyBtn);
                }
            }
            else if (PayType == 2)
            {
                // Same flow as the gold branch, but checked against UI.Gem and paid with item 2.
                if (curInfo.ZhaohuanCost <= MonoSingletonBase<ContextMgr>.Instance.UI.Gem)
                {
                    ItemUtil.Add(2, -curInfo.ZhaohuanCost);
                    Singleton<RoleModel>.Instance.SaveRoleBug(curInfo);
                    Singleton<EventDispatcher>.Instance.Dispatch("ShowEffect", 2);
                }
                else
                {
                    // Not enough gems: the resource gift pack for currency 2 opens, with BuyBtn as
                    // its callback.
                    Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(2,this.BuyBtn);
                }
            }
            else if (PayType == 3)
            {
                    // PayType 3 never charges here; it opens the gift pack keyed by the role's
                    // ZhaohuanCost as text.
                    MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack(curInfo.ZhaohuanCost.ToString());
            }
        }

        //关闭购买弹出
        public void CloseBuyWin()
        {
            this.BuyWin = false;
        }

        public void TelCompany()
        {
            Application.OpenURL("tel:4000000000");
        }

        /// <summary>
        /// Scratch value that each arrow handler overwrites before it writes the new id to
        /// RoleModel.
        /// </summary>
        private int RoleId;
        public void liftBtn()
        {
            this.RoleId = Singleton<RoleModel>.Instance.CurRoleId;
            // Steps back through ids 1 to 5 with wrap-around. Example: 2 gives 1; 1 gives (0 % 5
            // == 0), so 5.
            this.RoleId = (this.RoleId - 1) % 5 == 0 ? 5 : (this.RoleId - 1) % 5;
            Singleton<RoleModel>.Instance.CurRoleId = RoleId;
            Singleton<RoleModel>.Instance.InitRoleInfo(RoleId, false);
        }

        public void rightBtn()
        {
            this.RoleId = Singleton<RoleModel>.Instance.CurRoleId;
            // Steps forward through ids 1 to 5 with wrap-around. Example: 3 gives 4; 4 gives (5 %
            // 5 == 0), so 5; 5 gives 6 % 5 = 1.
            this.RoleId = (this.RoleId + 1) % 5 == 0 ? 5 : (this.RoleId + 1) % 5;
            Singleton<RoleModel>.Instance.CurRoleId = RoleId;
            Singleton<RoleModel>.Instance.InitRoleInfo(RoleId, false);
        }

        /// <summary>
        /// Guard used by the three mode entries. It returns true when the role is owned. Otherwise
        /// it prompts a purchase as a side effect: the buy window for PayType 1 or 2, the gift pack
        /// for 3.
        /// </summary>
        private bool isHaveRole()
        {
            RoleInfo curInfo = Singleton<RoleModel>.Instance.GetCurRoleInfo();
            if (this.IsBuy)
            {
                if (PayType == 1)
                {
                    BuyWin = true;
                }
                else if (PayType == 2)
                {
                    BuyWin = true;
                }
                else if (PayType == 3)
                {
                    MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack(curInfo.ZhaohuanCost.ToString());
                }
            }

            return !this.IsBuy;
        }

        public void IntoFindGem()
        {
            if (!this.isHaveRole())
            {
                return;
            }
            // The fight type is set before the page switch.
            GlobalVarMgr.CurFightType = FightType.findGem;
            MonoSingletonBase<UIManager>.Instance.SetPage("FindGemUI");
        }

        public void IntoWujin()
        {
            if (!this.isHaveRole())
            {
                return;
            }
            GlobalVarMgr.CurFightType = FightType.overLess;
            // The endless mode entry sets the overLess fight type and opens the "GloryShopUI"
            // page.
            MonoSingletonBase<UIManager>.Instance.SetPage("GloryShopUI");
        }

        public void IntoGame()
        {
            if (!this.isHaveRole())
            {
                return;
            }
            GlobalVarMgr.CurFightType = FightType.common;
            // The standard mode opens level selection with the common fight type.
            MonoSingletonBase<UIManager>.Instance.SetPage("SelectLevelUI");
        }
    }
}
