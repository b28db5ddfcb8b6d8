/*
 * Keeps one view-model object per screen as public fields on a single persistent manager. Screens
 * do not reference these fields directly. Instead, ContextInit finds them by field name through
 * reflection, so renaming a field breaks, at Awake, every screen whose ContextMgrName still uses
 * the old name.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// This class only declares the fields and never assigns them. They must therefore be filled
    /// before the Awake of any ContextInit that names them, or that screen is bound to null.
    /// </summary>
    public class ContextMgr : MonoSingletonBase<ContextMgr>
    {
        /// <summary>
        /// 通用Context 必须在Awake中完成初始化
        /// 如果在场景中挂UI，需DontDestroyOnLoad
        /// </summary>
        public UIContext UI;

        /// <summary>
        /// Main界面的Context 参考UIContext用法
        /// </summary>
        public MainUIContext Main;

        /// <summary>
        /// Role界面的Context 参考UIContext用法
        /// </summary>
        public RoleUIContext Role;

        /// <summary>
        /// 商品界面的 Context
        /// </summary>
        public ShopContext Shop;

        /// <summary>
        /// 选择关卡界面的Context 参考UIContext用法
        /// </summary>
        public SelectLevelUIContext SelectLevel;

        /// <summary>
        /// 装扮界面的Context 参考UIContext用法
        /// </summary>
        public DressUIContext Dress;

        /// <summary>
        /// 伙伴界面的Context 参考UIContext用法
        /// </summary>
        public PartnerUIContext Partner;

        /// <summary>
        /// 滑板界面的Context 参考UIContext用法
        /// </summary>
        public SkateUIContext Skate;

        /// <summary>
        /// DicePartner界面的Context
        /// </summary>
        public DicePartnerUIContext DicePartner;

        /// <summary>
        /// DiceDress界面的Context
        /// </summary>
        public DiceDressUIContext DiceDress;

        /// <summary>
        /// Main界面的Context
        ///
        /// 账号升级奖励的 Context
        /// </summary>
        public AccountLevelUpGoldenAwardContext AccountLevelUpGoldenAward;

        /// <summary>
        /// Main界面的Context
        ///
        /// 账号升级奖励的 Context
        /// </summary>
        public AccountLevelUpPowerAwardContext AccountLevelUpPowerAward;

        /// <summary>
        /// Main界面的Context
        ///
        /// 账号升级奖励的 Context
        /// </summary>
        public AccountLevelUpItemAwardContext AccountLevelUpItemAward;

        /// <summary>
        /// EveryDayTask界面的Context
        /// 每日任务界面的 Context
        /// </summary>
        public EveryDayTaskContext EveryDayTask;

        /// <summary>
        /// Main界面的Context
        ///
        /// 成就界面的 Context
        /// </summary>
        public AchievementContext Achievement;

        /// <summary>
        /// Main界面的Context
        ///
        /// 英雄商店界面的 Context
        /// </summary>
        public GloryShopContext GloryShop;

        /// <summary>
        /// BuyPlayAccountSkill界面的Context
        /// 购买账号进度解锁色差图标界面的 Context
        /// </summary>
        public BuyPlayAccountSkillContext BuyPlayAccountSkill;

        /// <summary>
        /// OpenProp界面的Context
        /// 开启道具界面的 Context
        /// </summary>
        public OpenPropContext OpenProp;

        /// <summary>
        ///  寻找宝石界面的 Context
        /// </summary>
        public FindGemContext FindGem;

        /// <summary>
        /// 镜头拉开界面的 Context
        /// </summary>
        public WorldWindowContext WorldWindow;

        // Use this for initialization
        void Awake()
        {
            // DontDestroyOnLoad on a component keeps its whole GameObject across scene loads,
            // which works only while that object sits at the root of its scene. The contexts
            // therefore outlive the screens that bind them.
            DontDestroyOnLoad(this);
        }

        // Use this for initialization
        void Start()
        {
        }

        /// <summary>
        /// Init is left empty, so it creates and resets no context.
        /// </summary>
        public override void Init()
        {
        }
    }
}
