/*
 * Keeps the list of playable roles and the selected role id, and writes role levels, dress slots
 * and account values to the storage and UI contexts. Init builds RoleList from the role config
 * rows, with the stored "RoleLevel" and "RoleDress" values matched by row position. The other
 * methods need that list, since a role id N is always read from RoleList[N - 1]. Setting a role id
 * goes through CurRoleId, which also updates the UI context. InitRoleInfo then pushes the role to
 * the main, role and dress contexts. Buying and upgrading save the new level, refresh those
 * contexts, and report achievements and role-info events.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    public class RoleModel : Singleton<RoleModel>
    {
        private int curRoleId = 1;
        /// <summary>
        /// The setter also copies the id to the UI context; InitGameInfo writes the field directly
        /// and skips that copy.
        /// </summary>
        public int CurRoleId
        {
            set
            {
                MonoSingletonBase<ContextMgr>.Instance.UI.RoleId =value;
                curRoleId = value;
            }
            get { return curRoleId; }
        }
        /// <summary>
        /// Role id N sits at index N - 1, in config row order; a level of 0 means the role is not
        /// owned.
        /// </summary>
        public List<RoleInfo> RoleList;

        public void Init()
        {
            initRoleList();
        }

        public void InitGameInfo()
        {
            // Reads only the first row of "GameInfo".
            var pair = Singleton<DBMgr>.Instance.GetUserList("GameInfo")[0];
            curRoleId = pair["CurRoleId"].ToInt();
            int lvl = pair["GameLevel"].ToInt();
            MonoSingletonBase<ContextMgr>.Instance.UI.Level = lvl;
            var exp  = pair["GameExp"].ToInt();
            float precent = 0;
            int lvl2 = 0;
            // Only the fraction is used here; the displayed level comes from the stored
            // "GameLevel" value.
            Singleton<AccountLevelModel>.Instance.GetLevelAndPrecent(exp, ref lvl2, ref precent);
            MonoSingletonBase<ContextMgr>.Instance.UI.Percent = precent;
            MonoSingletonBase<ContextMgr>.Instance.UI.Gold = pair["Gold"].ToInt();
            MonoSingletonBase<ContextMgr>.Instance.UI.Gem = pair["Gem"].ToInt();
            MonoSingletonBase<ContextMgr>.Instance.UI.SkillOpen = pair["SkillOpen"].ToBool();
            MonoSingletonBase<ContextMgr>.Instance.UI.Power = pair["Power"].ToInt();
            MonoSingletonBase<ContextMgr>.Instance.UI.PowerLimit = pair["PowerLimit"].ToInt();
            MonoSingletonBase<ContextMgr>.Instance.UI.Glory = pair["Glory"].ToInt();
            MonoSingletonBase<ContextMgr>.Instance.UI.Luck = pair["Luck"].ToInt();
            MonoSingletonBase<ContextMgr>.Instance.UI.DressPieceCount = pair["DressPieceCount"].ToInt();
            MonoSingletonBase<ContextMgr>.Instance.UI.PartnerPieceCount = pair["PartnerPieceCount"].ToInt();
            MonoSingletonBase<ContextMgr>.Instance.UI.Partner = pair["Partner"].ToInt();
            MonoSingletonBase<ContextMgr>.Instance.UI.Mount = pair["Mount"].ToInt();
            MonoSingletonBase<ContextMgr>.Instance.UI.Gameyinyue = pair["Gameyinyue"].ToFloat();
            MonoSingletonBase<ContextMgr>.Instance.UI.Gameyinxiao = pair["Gameyinxiao"].ToFloat();
            MonoSingletonBase<ContextMgr>.Instance.UI.OpenGift = Singleton<PayControlJsonData>.Instance.GetChargingShow();
        }

        /// <summary>
        /// testBack first swaps roleId back to the role saved by SetRoleForTest, if one is saved.
        /// </summary>
        public void InitRoleInfo(int roleId, bool testBack = false)
        {
            if (testBack)
            {
                backRoleTest(ref roleId);
            }
            RoleInfo info = RoleList[roleId-1];
            MonoSingletonBase<ContextMgr>.Instance.Main.UpdateRole(info);
            Singleton<RoleModel>.Instance.CurRoleId = roleId;
            // testBack is also passed as ChangeRole's isInit, so the role icons are rebuilt only
            // when it is true.
            MonoSingletonBase<ContextMgr>.Instance.Role.ChangeRole(roleId,testBack);
            MonoSingletonBase<ContextMgr>.Instance.Dress.UpdateDressList(MonoSingletonBase<ContextMgr>.Instance.Dress.CurPart);
            // The role model and partner in the scene are updated only while the UI scene is
            // loaded.
            if (GlobalVarMgr.loadingSceneType == LoadingType.type_UIScene)
            {
                MonoSingletonBase<MainRoleManager>.Instance.SetRoleModel(roleId);
                MonoSingletonBase<MainSceneMgr>.Instance.UpdatePartner();
            }
        }





        /// <summary>
        /// Rebuilds RoleList with new RoleInfo objects, replacing any in-memory changes.
        /// </summary>
        private void initRoleList()
        {
            var configList = Singleton<ConfigData>.Instance.RoleData;
            // Stored levels and dresses are indexed by row position, so they must be in the same
            // order as the config rows.
            var pairLvl = Singleton<DBMgr>.Instance.GetPublicInfo("RoleLevel");
            var pairDress = Singleton<DBMgr>.Instance.GetPublicInfo("RoleDress");
            RoleList= new List<RoleInfo>();
            for (int i = 0; i < configList.Count; i++)
            {
                var config = configList[i];
                var info = new RoleInfo(config["ID"].ToInt());
                info.Level = pairLvl[i].ToInt();

                // One dress id per part slot, separated by '|'.
                info.RoleDress =new List<string>(pairDress[i].Split('|'));
                info.Name = config["Name"];
                info.HP = config["InitialHP"].ToInt();
                info.ZhaohuanCostType = config["ZhaohuanCostType"].ToInt();
                info.ZhaohuanCost = config["ZhaohuanCost"].ToInt();
                info.BuyLevel = config["BuyLevel"].ToInt();
                info.GoldCost = config["GoldCost"].ToInt();
                info.BuyDec = config["BuyDec"];
                // The Gift4 and Gift5 columns hold "id|count"; a value without a '|' throws
                // IndexOutOfRangeException here.
                info.Gift1 = config["Gift4"].Split('|')[0].ToInt();
                info.Gift1Count = config["Gift4"].Split('|')[1].ToInt();
                info.Gift2 = config["Gift5"].Split('|')[0].ToInt();
                info.Gift2Count = config["Gift5"].Split('|')[1].ToInt();
                info.PrefabName = config["PrefabName"];
                info.AttackEffectName = config["EffectName"];
                info.SkillEffectName = config["SkillEffectName"];
                info.StartGameEffectName = config["StartGameEffectName"];
                info.StartGameParentName = config["StartGameEffectParent"];
                info.SoundShow = config["SoundShow"];
                info.SoundGame= config["SoundGame"];
                RoleList.Add(info);
            }

        }

        public RoleInfo GetCurRoleInfo()
        {
            return RoleList[curRoleId-1];
        }

        /// <summary>
        /// Gift1 applies from level 10, and Gift2 is added from level 30 as well; Dictionary.Add
        /// throws if both use the same property id.
        /// </summary>
        public Dictionary<int, float> GetPropertyAdd()
        {
            Dictionary<int,float> dict = new Dictionary<int, float>();
            var info = GetCurRoleInfo();
            if(info.Level>=10) dict.Add(info.Gift1,info.Gift1Count );
            if (info.Level >= 30) dict.Add(info.Gift2, info.Gift2Count);
            return dict;
        }
        public int GetGift2ByRoleId(int roleid)
        {
            return RoleList[roleid - 1].Gift2;
        }
        
        /// <summary>
        /// Holds the role selected before a test swap; 0 means no swap is active.
        /// </summary>
        int testRoleId = 0;
        public void SetRoleForTest(int roleId,bool isFull)
        {
            testRoleId = CurRoleId;
            CurRoleId = roleId;
            if (isFull)
            {
                var info = GetCurRoleInfo();
                // The test level is set in memory only and is never saved.
                info.Level = 30;
            }

            InitRoleInfo(roleId);
        }
        void backRoleTest(ref int id)
        {
            if (testRoleId > 0)
            {
                id = testRoleId;
                // Reloading from storage discards the level-30 test value, and clearing the id
                // stops a second restore.
                initRoleList();
                testRoleId = 0;
            }
        }

        public void SetRoleByItemId(int itemId)
        {
            // For example, item id 1203 gives 3 + 1 = role 4; GetRoleIdByItemId and SaveRole use
            // the same mapping.
            int roleId = (itemId % 10)+1;
            CurRoleId = roleId;
            InitRoleInfo(roleId);
        }
        public void SetRole(int RoleId)
        {
            CurRoleId = RoleId;
            InitRoleInfo(RoleId);
        }

        /// <summary>
        /// Does nothing unless both GameInfo parts exist; otherwise it reinitializes them so they
        /// pick up the new level.
        /// </summary>
        void updateGameData()
        {
            if (MonoSingletonBase<GameInfo>.Instance.PropertyAdd == null ||
                MonoSingletonBase<GameInfo>.Instance.RoleInfo == null)
            { return; }
            MonoSingletonBase<GameInfo>.Instance.PropertyAdd.Init();
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.Init();
        }

        public Dictionary<string, int> GetLevelDic()
        {
            var dic = new Dictionary<string, int>();
            // For example, CurRoleId 2 gives the key "RoleLevel2".
            dic.Add(string.Format("RoleLevel{0}", CurRoleId), RoleList[CurRoleId-1].Level);
            return dic;
        }


        /// <summary>
        /// Marks the current role as owned at level 1 and saves that, clears the buy state, and
        /// refreshes the role view and icons.
        /// </summary>
        public void SaveRoleBug(RoleInfo info)
        {
            Singleton<DBMgr>.Instance.SavePublicInfo("RoleLevel", CurRoleId, "1");
            info.Level = 1;
            MonoSingletonBase<ContextMgr>.Instance.Main.IsBuy = false;
            MonoSingletonBase<ContextMgr>.Instance.Role.ChangeRole(CurRoleId,true);
            MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.YongYouJueSe, 1);
            InfoCollectEvent.RoleInfo(GetLevelDic());
        }

        /// <summary>
        /// Unlocks the role mapped from the item at level 1, saves it, selects it, and rebuilds the
        /// icons.
        /// </summary>
        public void SaveRole(int itemId)
        {
            int roleId = (itemId % 10) + 1;
            RoleInfo info = RoleList[roleId - 1];
            Singleton<DBMgr>.Instance.SavePublicInfo("RoleLevel", roleId, "1");
            info.Level = 1;
            SetRole(roleId);
            MonoSingletonBase<ContextMgr>.Instance.Role.UpdateRoleIcons();
            MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.YongYouJueSe, 1);
            InfoCollectEvent.RoleInfo(GetLevelDic());
        }


        public void SaveRoleUp(RoleInfo info, bool isFree = false)
        {
            // Roles that are not owned cannot level up.
            if (info.Level == 0)
            {
                return;
            }
            if (!isFree)
            {
                // The gold is taken at the current level's UpgradeCost, before the increment.
                ItemUtil.Add(Item.Gold, -info.UpgradeCost);
            }
            info.Level++;
            // Saved under CurRoleId, so info must belong to the current role.
            Singleton<DBMgr>.Instance.SavePublicInfo("RoleLevel", CurRoleId, info.Level.ToString());
            MonoSingletonBase<ContextMgr>.Instance.Role.ChangeRole(CurRoleId);
            Singleton<EventDispatcher>.Instance.Dispatch("ShowEffect", 2);
            updateGameData();
            AudioManger.Instance.PlaySoundWithOut("UI_LevelUp");
            MonoSingletonBase<AchievementCheckManager>.Instance.Check(EveryDayTaskType.JueSeShengJi, 1);
            MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.JueSeShengJiDao, info.Level);
            InfoCollectEvent.RoleInfo(GetLevelDic());
        }

        public void SaveRoleUpAll()
        {
            var info = GetCurRoleInfo();
            // Adds the PayUp value of each level below the current one to Gold; for role 3 at
            // level 5 these are ids 301 to 304.
            for (int i = 1; i < info.Level; i++)
            {
                var id = info.Id * 100 + i;
                var pay = Singleton<ConfigData>.Instance.RoleLevelData[id]["PayUp"].ToInt();
                MonoSingletonBase<ContextMgr>.Instance.UI.Gold += pay;
            }
            // Level 30 is the cap, as in IsCurRoleLvlMax and RoleUIContext.ChangeRole.
            info.Level = 30;
            Singleton<DBMgr>.Instance.SavePublicInfo("RoleLevel", CurRoleId, info.Level.ToString());
            MonoSingletonBase<ContextMgr>.Instance.Role.ChangeRole(CurRoleId,true);
            Singleton<EventDispatcher>.Instance.Dispatch("ShowEffect", 2);
            updateGameData();
            AudioManger.Instance.PlaySoundWithOut("UI_LevelUp");
            MonoSingletonBase<AchievementCheckManager>.Instance.Check(EveryDayTaskType.JueSeShengJi, 1);
            MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.JueSeShengJiDao, info.Level);
            InfoCollectEvent.RoleInfo(GetLevelDic());
        }


        public void SaveRoleDress(DressItemContext itemC, bool isWear)
        {
            var ID = itemC.Id;
            var rInfo = GetCurRoleInfo();
            // partType is 1-based; taking the item off stores "0" in its slot.
            rInfo.RoleDress[itemC.partType - 1] = (isWear ? ID : 0).ToString();
            Singleton<EventDispatcher>.Instance.Dispatch("changeDress", curRoleId);
            // The in-memory dress and the change event always happen, but an item at level 0 is
            // not saved.
            if (itemC.Level == 0)
            {
                return;
            }
            var pairDress = Singleton<DBMgr>.Instance.GetPublicInfo("RoleDress");

            var pairString = new List<string>(pairDress[CurRoleId-1].Split('|'));
            pairString[itemC.partType - 1] = (isWear ? ID : 0).ToString();
            string valueString = pairString.ToString('|');
            Singleton<DBMgr>.Instance.SavePublicInfo("RoleDress", curRoleId, valueString);

        }

       



        public void SaveInfoWhenOut()
        {
        }

        public bool IsCurRoleLvlMax()
        {
            var info = GetCurRoleInfo();
            return info.Level >= 30;
        }

        public bool IsHasCurRole()
        {
            var info = GetCurRoleInfo();
            return info.Level != 0;
        }
        public int GetRoleIdByItemId(int itemId)
        {
            int innerId = itemId % 10;
            int roleId = innerId + 1;
            return roleId;
        }
        public bool HasRoleByItemId(int itemid)
        {
            int roleid = GetRoleIdByItemId(itemid);
            var levelString = Singleton<DBMgr>.Instance.GetPublicInfoDict("RoleLevel")[roleid];
            int lvl = levelString.ToInt();
            bool hasRole = lvl == 0 ? false : true;
            return hasRole;
        }
        /// <summary>
        /// If the current role is not owned, picks the owned role with the last config row; if no
        /// role is owned, nothing changes.
        /// </summary>
        public void SelectUsableRole()
        {
            if (IsHasCurRole())
            { return; }
            var configList = Singleton<DBMgr>.Instance.GetConfigList("RoleData");
            var roleLvlDic = Singleton<DBMgr>.Instance.GetPublicInfoDict("RoleLevel");
            for(int i =configList.Count - 1; i >= 0; i--)
            {
                var config = configList[i];
                int roleId = config["ID"].ToInt();
                int lvl = roleLvlDic[roleId].ToInt();
                if (lvl > 0)
                {
                    SetRole(roleId);
                    break;
                }
            }
        }
    }
}
