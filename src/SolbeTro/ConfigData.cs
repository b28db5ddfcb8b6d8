/*
 * Loads the game's configuration tables from the database into public fields once, then
 * initialises the role and dress models. It also offers a lookup that filters item rows by type
 * and trait. Callers must run Init before reading any table or calling the lookup, since every
 * field stays null until then.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using CustomET;

namespace SolbeTro
{
    public class ConfigData : Singleton<ConfigData>
    {
        #region Global Variant

        /// <summary>
        /// Set only after loading and both model Init calls finish, so an exception partway through
        /// leaves it false and the next Init call loads everything again.
        /// </summary>
        bool isInit = false;

        // 物品信息表
        public Dictionary<int, Dictionary<string, string>> ItemConfig;

        // 升级信息表
        public Dictionary<int, Dictionary<string, string>> DressLevelUp;

        // 每日任务信息表
        public Dictionary<int, Dictionary<string, string>> TaskInfo;

        // 角色等级信息表
        public Dictionary<int, Dictionary<string, string>> RoleLevelData;

        // 滑板配置表
        public Dictionary<int, Dictionary<string, string>> SkateInfo;

        // 伙伴等级数据配置表
        public Dictionary<int, Dictionary<string, string>> PartnerLevelData;

        // 伙伴技能数据
        public Dictionary<int, Dictionary<string, string>> PartnerSkillData;

        // 角色配置表
        public List<Dictionary<string, string>> RoleData;

        // 骰子配置表
        public List<Dictionary<string, string>> DiceInfo;

        // 装扮配置表
        public List<Dictionary<string, string>> DressConfig;

        //选关级数
        public List<Dictionary<string, string>> SelectLevel;

        //部件等级
        public List<Dictionary<string, string>> PartLevel;

        //性格配置ID->复合派发所需件数
        public Dictionary<int, string> TraitToPiece;

        //属性配置
        public Dictionary<int, string> PropConfig;

        #endregion Global Variant

        /// <summary>
        /// 初始化配置文件
        /// </summary>
        public void Init()
        {
            if (isInit)
                return;

            initConfig();
            // The models are initialised after initConfig, so the table fields are already filled
            // when they run.
            Singleton<RoleModel>.Instance.Init();
            Singleton<DressModel>.Instance.Init();
            isInit = true;
        }

        private void initConfig()
        {
            ItemConfig = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            DressLevelUp = Singleton<DBMgr>.Instance.GetConfigDic("DressLevelUp");
            TaskInfo = Singleton<DBMgr>.Instance.GetConfigDic("TaskInfo");
            RoleLevelData = Singleton<DBMgr>.Instance.GetConfigDic("RoleLevelData");
            SkateInfo = Singleton<DBMgr>.Instance.GetConfigDic("SkateInfo");
            PartnerLevelData = Singleton<DBMgr>.Instance.GetConfigDic("PartnerLevelData");
            PartnerSkillData = Singleton<DBMgr>.Instance.GetConfigDic("PartnerSkillData");

            // These tables come back as plain row lists, while the ones above are keyed by an
            // integer.
            RoleData = Singleton<DBMgr>.Instance.GetConfigList("RoleData");
            DiceInfo = Singleton<DBMgr>.Instance.GetConfigList("DiceInfo");
            DressConfig = Singleton<DBMgr>.Instance.GetConfigList("RoleDress");
            SelectLevel = Singleton<DBMgr>.Instance.GetConfigList("SelectLevel");
            PartLevel = Singleton<DBMgr>.Instance.GetConfigList("PartLevel");
            // GetColumnDic keeps a single named column, so each int key maps to the text of that
            // column.
            TraitToPiece = Singleton<DBMgr>.Instance.GetColumnDic("TraitToPiece", "PieceCount");

            PropConfig = Singleton<DBMgr>.Instance.GetColumnDic("PropertyAdd", "Dec");
        }

        /// <summary>
        /// 得到指定类型 和指定性格的物品 如果傳的trait小于0,则返回所有指定類型的物品
        /// </summary>
        /// <returns>The parts by type and trait.</returns>
        /// <param name="type">Type.</param>
        /// <param name="trait">Trait.</param>
        public List<Dictionary<string, string>> GetItemsByTypeAndTrait(int type, int trait)
        {
            List<Dictionary<string, string>> config = new List<Dictionary<string, string>>();
            // Scans the whole ItemConfig table on every call, in the dictionary's enumeration
            // order.
            foreach (var item in Singleton<ConfigData>.Instance.ItemConfig)
            {
                if (item.Value["Type"].ToInt() == type)
                {
                    // A negative trait turns off trait filtering: type 3 with trait -1 returns
                    // every type-3 item, while trait 2 keeps only rows whose Trait is 2.
                    if (item.Value["Trait"].ToInt() == trait || trait < 0)
                    {
                        // The row dictionaries themselves are added, not copies, so editing a
                        // returned row also changes ItemConfig.
                        config.Add(item.Value);
                    }
                }
            }
            return config;
        }
    }
}
