/*
 * The level-select page's Data Bind context, kept in ContextMgr.SelectLevel. It holds the 20
 * level slots of the part on show (filled by SelectLevelModel.UpdateLevelList), the chosen
 * level and the part with its award targets. Its buttons pick a level or a part and start the
 * chosen level (ToGo); PayControl calls it to follow a level's suggested item.
 */
using CustomET;
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    /// <summary>
    /// Every button method here works through SelectLevelModel and other singletons. The class
    /// keeps no state besides its bound properties, so the page shows whatever was last put into
    /// them.
    /// </summary>
    public class SelectLevelUIContext : Context
    {
        /// <summary>
        /// Each field backs the public property named like it without the Property suffix; for
        /// example, level1Property backs Level1. Data Bind reaches the value through that pairing,
        /// and setting the property is what tells the bound views to refresh, so renaming one side
        /// alone breaks the binding.
        /// </summary>
        private readonly Property<LevelItemContext> level1Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level2Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level3Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level4Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level5Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level6Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level7Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level8Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level9Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level10Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level11Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level12Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level13Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level14Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level15Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level16Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level17Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level18Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level19Property = new Property<LevelItemContext>();
        private readonly Property<LevelItemContext> level20Property = new Property<LevelItemContext>();
        /// <summary>
        /// RefreshAndEquip and ToGo both dereference CurLevel without a null check, so a level must
        /// be chosen before either runs.
        /// </summary>
        private readonly Property<LevelItemContext> curLevelProperty = new Property<LevelItemContext>();
        /// <summary>
        /// RefreshAndEquip reloads the part by CurPart.Id, so CurPart must be set before it runs.
        /// updatePart is the only method in this class that sets it.
        /// </summary>
        private readonly Property<PartLevelContext> curPartProperty = new Property<PartLevelContext>();
        private readonly Property<AccountSkillContext> accountSkillContextProperty = new Property<AccountSkillContext>();
        private readonly Property<bool> isShowSanYuanTeQuanProperty = new Property<bool>();
        private readonly Property<int> lastTwoIdProperty = new Property<int>();

        /// <summary>
        /// Constructing a context replaces whatever ContextMgr.SelectLevel held, so outside code
        /// that reads it afterwards gets this instance.
        /// </summary>
        public SelectLevelUIContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel = this;
        }

        /// <summary>
        /// Every show goes back to part 0, so a part picked before the page was hidden is not kept.
        /// </summary>
        public override void OnShow()
        {
            base.OnShow();
            updatePart(0);
        }

        #region 关卡

        /// <summary>
        /// The slots are twenty fixed properties rather than a collection, and nothing in this
        /// class writes them. A part can therefore show at most twenty levels here; more would need
        /// new fields and bindings.
        /// </summary>
        public LevelItemContext Level1
        {
            get { return this.level1Property.Value; }
            set { this.level1Property.Value = value; }
        }

        public LevelItemContext Level2
        {
            get { return this.level2Property.Value; }
            set { this.level2Property.Value = value; }
        }

        public LevelItemContext Level3
        {
            get { return this.level3Property.Value; }
            set { this.level3Property.Value = value; }
        }

        public LevelItemContext Level4
        {
            get { return this.level4Property.Value; }
            set { this.level4Property.Value = value; }
        }

        public LevelItemContext Level5
        {
            get { return this.level5Property.Value; }
            set { this.level5Property.Value = value; }
        }

        public LevelItemContext Level6
        {
            get { return this.level6Property.Value; }
            set { this.level6Property.Value = value; }
        }

        public LevelItemContext Level7
        {
            get { return this.level7Property.Value; }
            set { this.level7Property.Value = value; }
        }

        public LevelItemContext Level8
        {
            get { return this.level8Property.Value; }
            set { this.level8Property.Value = value; }
        }

        public LevelItemContext Level9
        {
            get { return this.level9Property.Value; }
            set { this.level9Property.Value = value; }
        }

        public LevelItemContext Level10
        {
            get { return this.level10Property.Value; }
            set { this.level10Property.Value = value; }
        }

        public LevelItemContext Level11
        {
            get { return this.level11Property.Value; }
            set { this.level11Property.Value = value; }
        }

        public LevelItemContext Level12
        {
            get { return this.level12Property.Value; }
            set { this.level12Property.Value = value; }
        }

        public LevelItemContext Level13
        {
            get { return this.level13Property.Value; }
            set { this.level13Property.Value = value; }
        }

        public LevelItemContext Level14
        {
            get { return this.level14Property.Value; }
            set { this.level14Property.Value = value; }
        }

        public LevelItemContext Level15
        {
            get { return this.level15Property.Value; }
            set { this.level15Property.Value = value; }
        }

        public LevelItemContext Level16
        {
            get { return this.level16Property.Value; }
            set { this.level16Property.Value = value; }
        }

        public LevelItemContext Level17
        {
            get { return this.level17Property.Value; }
            set { this.level17Property.Value = value; }
        }

        public LevelItemContext Level18
        {
            get { return this.level18Property.Value; }
            set { this.level18Property.Value = value; }
        }

        public LevelItemContext Level19
        {
            get { return this.level19Property.Value; }
            set { this.level19Property.Value = value; }
        }

        public LevelItemContext Level20
        {
            get { return this.level20Property.Value; }
            set { this.level20Property.Value = value; }
        }

        //当前选中的关卡
        public LevelItemContext CurLevel
        {
            get { return this.curLevelProperty.Value; }
            set { this.curLevelProperty.Value = value; }
        }

        //当前显示的章节
        public PartLevelContext CurPart
        {
            get { return this.curPartProperty.Value; }
            set { this.curPartProperty.Value = value; }
        }

        #endregion

        public AccountSkillContext accountSkillContext
        {
            get { return this.accountSkillContextProperty.Value; }
            set { this.accountSkillContextProperty.Value = value; }
        }

        //是否显示三元特权
        public bool isShowSanYuanTeQuan
        {
            get { return this.isShowSanYuanTeQuanProperty.Value; }
            set { this.isShowSanYuanTeQuanProperty.Value = value; }
        }

        public int lastTwoId
        {
            get { return this.lastTwoIdProperty.Value; }
            set { this.lastTwoIdProperty.Value = value; }
        }

        /// <summary>
        /// 显示章节，0为当前进行中的章节
        /// </summary>
        public void updatePart(int part)
        {
            Singleton<SelectLevelModel>.Instance.UpdateLevelList(part);
            // RefreshAndEquip passes CurPart.Id back in here to reload the part on show, so
            // whatever GetPartContext returns must carry an Id that this method accepts again.
            this.CurPart = Singleton<SelectLevelModel>.Instance.GetPartContext(part);
        }

        /// <summary>
        /// 选择本章节的第level关(1..20)
        /// </summary>
        public void ClickLevel(int level)
        {
            // The number is a position within the part on show, not a level id; ToGo reads the id
            // separately from CurLevel.Id.
            Singleton<SelectLevelModel>.Instance.SetCurLevel(level);
        }

        /// <summary>
        /// 打开建议页面前，先让角色/伙伴页面显示建议的道具
        /// </summary>
        public void PreSetPage(int suggestItemId)
        {
            // The item must exist in ItemConfig. Its Type column picks the page to prepare: 11
            // goes to RoleModel, 13 to PartnerModel, and any other type leaves both untouched.
            int type = Singleton<ConfigData>.Instance.ItemConfig[suggestItemId]["Type"].ToInt();
            if (type == 11)
            {
                Singleton<RoleModel>.Instance.SetRoleByItemId(suggestItemId);
            }
            else if (type == 13)
            {
                Singleton<PartnerModel>.Instance.SetPartnerByItemId(suggestItemId);
            }
        }

        /// <summary>
        /// 刷新本章节，重新选中该关卡，已拥有但未装备的建议道具则装备上
        /// </summary>
        /// <param name="level">本章节内的关卡(1..20)</param>
        public void RefreshAndEquip(object level)
        {
            // The part is reloaded first, so the slots and CurPart are current before the level is
            // selected again.
            updatePart(this.CurPart.Id);
            // The level arrives as an object and is unboxed here, so it must be a boxed int. A
            // boxed long, a string or null throws at this point, after the part has already been
            // reloaded.
            Singleton<SelectLevelModel>.Instance.SetCurLevel((int)level);

            // CurLevel is read only after SetCurLevel, so the suggestion checked is the one for
            // the level just reselected. If the item is not owned, or is already equipped, nothing
            // more happens.
            int itemId = this.CurLevel.SuggestItemId;
            if (Singleton<SelectLevelModel>.Instance.CheckHas(itemId) && !Singleton<SelectLevelModel>.Instance.CheckEquiped(itemId))
            {
                PreSetPage(itemId);
            }
        }

        /// <summary>
        /// 开始当前选中的关卡
        /// </summary>
        public void ToGo()
        {
            // For example, with UI.Power at 12 and a level Power of 5, the check passes and Add is
            // called with item 3 and -5. With UI.Power at 4, the gift pack opens instead, nothing
            // is spent, and the level does not start.
            int power = this.CurLevel.Power;
            if (MonoSingletonBase<ContextMgr>.Instance.UI.Power < power)
            {
                // ToGo itself is handed over as the follow-up. When PayControl invokes it, the
                // whole check runs again against the Power at that time rather than starting the
                // level directly.
                Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(3, this.ToGo);
                return;
            }
            // The cost is taken before any of the setup below, so an exception further on leaves
            // the Power already spent.
            ItemUtil.Add(3, -power);

            // The selection is written to GlobalVarMgr and saved through DBMgr before IntoGameUtil
            // and the scene load run, so anything those read at that point sees this level. The
            // three keys hold the part, id and type as strings.
            GlobalVarMgr.CurFightType = FightType.common;
            GlobalVarMgr.CurLevel = this.CurLevel.Id;
            Singleton<DBMgr>.Instance.SaveGameInfo("GameCurSelectPart", this.CurLevel.Part.ToString());
            Singleton<DBMgr>.Instance.SaveGameInfo("GameCurSelectLevel", this.CurLevel.Id.ToString());
            Singleton<DBMgr>.Instance.SaveGameInfo("GameCurSelecType", this.CurLevel.type.ToString());

            IntoGameUtil.DealWithIntoGame();
            LoadSceneManager.LoadScene(LoadingType.type_runScene, string.Empty);
        }
    }
}
