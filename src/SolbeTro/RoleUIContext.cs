/*
 * Data-bound view of the selected role: name, level, life, skill data, gift texts, price and power
 * stats. It registers itself as ContextMgr.Role when built, which lets RoleModel refresh it.
 * ChangeRole reads a RoleList entry and the "RoleLevelData" rows keyed by roleId * 100 + level,
 * then may rebuild the selection icons. The button handlers pass upgrades to RoleModel.SaveRoleUp,
 * and buying or moving between roles to the main context.
 */
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    public class RoleUIContext : Context
    {
        private readonly Property<string> nameProperty = new Property<string>();
        private readonly Property<int> levelProperty = new Property<int>();
        private readonly Property<int> lifeProperty = new Property<int>();
        private readonly Property<string> ModelProperty = new Property<string>();
        private readonly Property<int> SkillCountProperty = new Property<int>();
        private readonly Property<string> skillDecProperty = new Property<string>();
        private readonly Property<UnityEngine.Sprite> skillImgProperty = new Property<UnityEngine.Sprite>();
        private readonly Property<string> gift1DecProperty = new Property<string>();
        private readonly Property<string> gift2DecProperty = new Property<string>();
        private readonly Property<bool> canUpProperty = new Property<bool>();
        private readonly Property<int> upCostProperty = new Property<int>();
        private readonly Property<int> payProperty = new Property<int>();
        private readonly Property<int> payTypeProperty = new Property<int>();
        private readonly Property<string> payDecProperty = new Property<string>();
        private readonly Property<int> Power1Property = new Property<int>();
        private readonly Property<int> Power2Property = new Property<int>();
        private readonly Property<int> Power1AddProperty = new Property<int>();
        private readonly Property<int> Power2AddProperty = new Property<int>();
        private readonly Property<int> Power1TopProperty = new Property<int>();
        private readonly Property<int> Power2TopProperty = new Property<int>();

        public RoleUIContext()
        {
            UnityEngine.Debug.LogWarning("in role");
            // RoleModel reaches this view only through this registration.
            MonoSingletonBase<ContextMgr>.Instance.Role = this;
        }

        public override void Init()
        {
            base.Init();
        }


        public int SkillColdTime
        {
            // Drops by 5 s per level, so level 1 gives 60 and level 3 gives 50; level 0 gives 65.
            get { return 60 - (Level - 1) * 5; }
        }

        public string Name
        {
            get { return nameProperty.Value; }
            set { nameProperty.Value = value; }
        }

        public int Level
        {
            get { return levelProperty.Value; }
            set { levelProperty.Value = value; }
        }

        public int Life
        {
            get { return lifeProperty.Value; }
            set { lifeProperty.Value = value; }
        }

        public string Model
        {
            get { return ModelProperty.Value; }
            set { ModelProperty.Value = value; }
        }

        public int SkillCount
        {
            get { return SkillCountProperty.Value; }
            set { SkillCountProperty.Value = value; }
        }
        public string SkillDec
        {
            get { return skillDecProperty.Value; }
            set { skillDecProperty.Value = value; }
        }
        public UnityEngine.Sprite SkillImg
        {
            get { return skillImgProperty.Value; }
            set { skillImgProperty.Value = value; }
        }
        public string Gift1Dec
        {
            get { return gift1DecProperty.Value; }
            set { gift1DecProperty.Value = value; }
        }
        public string Gift2Dec
        {
            get { return gift2DecProperty.Value; }
            set { gift2DecProperty.Value = value; }
        }
        public bool CanUp
        {
            get { return canUpProperty.Value; }
            set { canUpProperty.Value = value; }
        }
        public int UpCost
        {
            get { return upCostProperty.Value; }
            set { upCostProperty.Value = value; }
        }
        public int Pay
        {
            get { return payProperty.Value; }
            set { payProperty.Value = value; }
        }
        public int PayType
        {
            get { return payTypeProperty.Value; }
            set { payTypeProperty.Value = value; }
        }
        public string PayDec
        {
            get { return payDecProperty.Value; }
            set { payDecProperty.Value = value; }
        }
        public int Power1
        {
            get { return Power1Property.Value; }
            set { Power1Property.Value = value; }
        }
        public int Power2
        {
            get { return Power2Property.Value; }
            set { Power2Property.Value = value; }
        }
        public int Power2Top
        {
            get { return Power2TopProperty.Value; }
            set { Power2TopProperty.Value = value; }
        }
        public int Power1Top
        {
            get { return Power1TopProperty.Value; }
            set { Power1TopProperty.Value = value; }
        }
        public int Power2Add
        {
            get { return Power2AddProperty.Value; }
            set { Power2AddProperty.Value = value; }
        }
        public int Power1Add
        {
            get { return Power1AddProperty.Value; }
            set { Power1AddProperty.Value = value; }
        }

        public void ChangeRole(int roleId,bool isInit = true)//切换角色 传培id
        {
            RoleInfo info = Singleton<RoleModel>.Instance.RoleList[roleId-1];
            Name = info.Name;
            Level = info.Level;
            // An owned role gains 1 life per level above 1, so HP 5 at level 4 gives 8.
            Life = info.Level==0 ? info.HP : info.HP + info.Level-1;
            Model = info.PrefabName;
            SkillCount = info.Level-1;
            // The PropConfig entries are format strings that receive the gift amount.
            Gift1Dec = string.Format(Singleton<ConfigData>.Instance.PropConfig[info.Gift1],info.Gift1Count);
            Gift2Dec = string.Format(Singleton<ConfigData>.Instance.PropConfig[info.Gift2],info.Gift2Count);
            CanUp = info.CanUp;
            UpCost = info.UpgradeCost;
            // Below the role's BuyLevel the ZhaohuanCost applies; at or above it, GoldCost
            // applies.
            Pay = MonoSingletonBase<ContextMgr>.Instance.UI.Level < info.BuyLevel ? info.ZhaohuanCost : info.GoldCost;
            // Cost type 2 maps to 2 below BuyLevel and 1 at or above it; any other cost type maps
            // to 3.
            PayType = (info.ZhaohuanCostType == 2 ? (MonoSingletonBase<ContextMgr>.Instance.UI.Level < info.BuyLevel ? 2 : 1) : 3);
            PayDec = string.Format(info.BuyDec, info.BuyLevel);

            var roleLevelConfig = Singleton<ConfigData>.Instance.RoleLevelData;
            // For role 2 at level 5 this gives 205, then 206 and 230; an unowned role reads row
            // 200, which must exist.
            int roleLvlId = roleId*100 + Level;
            int roleLvlIdNext = roleId * 100 +  Level+1;
            int roleLvlIdMax = roleId * 100 + 30;

            var lvlInfo = roleLevelConfig[roleLvlId];
            UnityEngine.Debug.LogWarning("levelId:" + roleLvlId);
            Power1 = lvlInfo["Power1"].ToInt();
            Power2 = lvlInfo["Power2"].ToInt();
            // The gain is 0 when no row exists for the next level, as at level 30.
            Power1Add = roleLevelConfig.ContainsKey(roleLvlIdNext) ? roleLevelConfig[roleLvlIdNext]["Power1"].ToInt() - Power1 : 0;
            Power2Add = roleLevelConfig.ContainsKey(roleLvlIdNext) ? roleLevelConfig[roleLvlIdNext]["Power2"].ToInt() - Power2 : 0;
            Power1Top = roleLevelConfig[roleLvlIdMax]["Power1"].ToInt();
            Power2Top = roleLevelConfig[roleLvlIdMax]["Power2"].ToInt();
            if(isInit)
            UpdateRoleIcons();
        }

        public void UpdateRoleIcons()
        {
            // Rebuilt from scratch, so every slot picks up a fresh owned state.
            MonoSingletonBase<ContextMgr>.Instance.UI.RoleSelects.Clear();
            for (int i = 0; i < Singleton<RoleModel>.Instance.RoleList.Count; i++)
            {
                MonoSingletonBase<ContextMgr>.Instance.UI.RoleSelects.Add(new RoleSelectContext(i+1));
            }
        }

        public void BuyBtn()//购买
        {
            MonoSingletonBase<ContextMgr>.Instance.Main.BuyBtn();
        }

        public void UpOne()
        {
            if (Level==0) return;
            // With too little gold, offers a gift pack and passes UpOne back as the callback, so
            // the upgrade can be tried again.
            if (MonoSingletonBase<ContextMgr>.Instance.UI.Gold < UpCost)
            {
                Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(1, UpOne);
                return;
            }
            var info = Singleton<RoleModel>.Instance.GetCurRoleInfo();
            Singleton<RoleModel>.Instance.SaveRoleUp(info, false);
        }

        public void UpOneFree()
        {
            if (Level == 0) return;
            var info = Singleton<RoleModel>.Instance.GetCurRoleInfo();
            // Same upgrade as UpOne, but no gold is checked or taken.
            Singleton<RoleModel>.Instance.SaveRoleUp(info, true);
        }

        public void UpAll()
        {
            Singleton<PayControl>.Instance.ShowGiftPackOneKey();
        }

        public void SelectLift()
        {
            MonoSingletonBase<ContextMgr>.Instance.Main.liftBtn();
        }

        public void SelectRight()
        {
            MonoSingletonBase<ContextMgr>.Instance.Main.rightBtn();
        }

        public override void OnShow()
        {
            //进入角色界面
            Singleton<PayControl>.Instance.ShowGiftPack_Type2();
            // The gift pack offer comes before the base show.
            base.OnShow();
        }

    }

    
}
