/*
 * Singleton that builds the partner list and answers queries about it. InitContext clears
 * ContextMgr.Partner.ParterItems and refills it in config order with 1-based Index values. Several
 * methods read the list at a role id minus one, so list position i holds the partner with Index
 * i+1. Partner level is kept as the ItemUtil amount of the partner's item id. Skill levels live in
 * the PartnerSkillLevel dictionary, loaded from DBMgr and written back to both places. Level
 * changes are reported through achievement checks and InfoCollectEvent.
 */
using Slash.Unity.DataBind.Core.Data;
using System.Collections.Generic;
using CustomET;
using System.Linq;

namespace SolbeTro
{
    public class PartnerModel : Singleton<PartnerModel>
    {
        /// <summary>
        /// String skill levels keyed by partner Index; the field is null until InitContext loads
        /// it.
        /// </summary>
        public Dictionary<int, string> PartnerSkillLevel;

        public void InitContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.Partner.ParterItems.Clear();

            // Takes all type-13 items from config; each one becomes one partner card.
            List<Dictionary<string, string>> config = Singleton<ConfigData>.Instance.GetItemsByTypeAndTrait(13, -1);
            PartnerSkillLevel = Singleton<DBMgr>.Instance.GetPublicInfoDict("PartnerSkillLevel");
            int i = 0;
            foreach (var item in config)
            {
                // Incremented before use, so the first partner gets Index 1, matching role id 1.
                i++;
                int id = ExtensionTool.ToInt(item["ItemId"]);
                int level = ItemUtil.Get(id);
                int trait = ExtensionTool.ToInt(item["Trait"]);

                var collectItem = new PartnerItemContext
                {
                    Index = i,
                    Id = id,
                    Trait = trait,
                    Icons = item["Icon"].Split('|'),
                    Model = item["Model"],
                    BgImg = ImageLoad.Instance.NewSprite("Partner/bgPet0" + trait),
                    Level = level,
                    IsOpen = !(level == 0)
                };
                // UpdateLevel needs Index, Icons and Level, all of which the initializer sets
                // first.
                collectItem.UpdateLevel();

                MonoSingletonBase<ContextMgr>.Instance.Partner.ParterItems.Add(collectItem);
            }
        }

        public PartnerItemContext GetCurPartner()
        {
            // Uses UI.RoleId as a 1-based position, and returns null when that partner is not
            // open.
            var item = MonoSingletonBase<ContextMgr>.Instance.Partner.ParterItems[MonoSingletonBase<ContextMgr>.Instance.UI.RoleId - 1];
            return item.IsOpen ? item : null;
        }

        /// <summary>
        /// Counts the partners whose IsOpen flag is set.
        /// </summary>
        public int GetPartnerCount()
        {
            Collection<PartnerItemContext> items = MonoSingletonBase<ContextMgr>.Instance.Partner.ParterItems;
            int count = 0;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].IsOpen)
                {
                    count++;
                }
            }
            return count;
        }

        public bool HasFirstPartner()
        {
            return MonoSingletonBase<ContextMgr>.Instance.Partner.ParterItems[0].IsOpen;
        }

        /// <summary>
        /// Sums the stat bonuses of the partner at RoleModel.CurRoleId. It returns an empty
        /// dictionary if that partner is not open. From the level row, a prop is included only when
        /// its PropAdd is non-zero, and its value comes from PropValue. If one row repeats a
        /// PropId, Dictionary.Add throws.
        /// </summary>
        public Dictionary<int, float> GetPropertyAdd()
        {
            Dictionary<int, float> dic = new Dictionary<int, float>();
            var partnerContext = MonoSingletonBase<ContextMgr>.Instance.Partner.ParterItems[Singleton<RoleModel>.Instance.CurRoleId - 1];
            if (!partnerContext.IsOpen)
            {
                return dic;
            }
            Dictionary<string, string> partnerDic = Singleton<ConfigData>.Instance.PartnerLevelData[partnerContext.Index * 100 + partnerContext.Level];

            for (int i = 1; i <= 3; i++)
            {
                if(!string.IsNullOrEmpty(partnerDic["PropId" + i]))
                {
                    if (ExtensionTool.ToInt(partnerDic["PropAdd" + i]) != 0)
                    {
                        dic.Add(ExtensionTool.ToInt(partnerDic["PropId" + i]), 
                        partnerDic["PropValue" + i].ToFloat());
                    }
                }                
            }

            if (partnerContext.Level > 0)
            {
                // Needs a PartnerSkillLevel entry for this Index; the skill row key is Index*100
                // plus that skill level.
                int partnerSkillLevel = ExtensionTool.ToInt(PartnerSkillLevel[partnerContext.Index]);
                Dictionary<string, string> skillDic = Singleton<ConfigData>.Instance.PartnerSkillData[partnerContext.Index * 100 + partnerSkillLevel];
                for (int i = 1; i <= 3; i++)
                {
                    // Each "Prop" field is "id,value". Example: "5,20" over an existing key 5
                    // worth 10.5 yields 30.5.
                    string[] kv = skillDic["Prop" + i].Split(',');
                    int key = ExtensionTool.ToInt(kv[0]);
                    int val = ExtensionTool.ToInt(kv[1]);
                    if(dic.ContainsKey(key))
                    {
                        dic[key] += val;
                    }
                    else
                    {
                        dic.Add(key, val);
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// Takes a 1-based index and returns one "PartnerLevel{index}" entry holding that partner's
        /// level.
        /// </summary>
        public Dictionary<string, int> GetLevelDic(int index)
        {
            Dictionary<string, int> dic = new Dictionary<string, int>();
            Collection<PartnerItemContext> items = MonoSingletonBase<ContextMgr>.Instance.Partner.ParterItems;
            dic.Add(string.Format("PartnerLevel{0}",index), items[index - 1].Level);
            return dic;
        }

        public void SetPartnerByItemId(int itemid)
        {

        }

        /// <summary>
        /// Linear search: true only for an open partner with a matching item id.
        /// </summary>
        public bool HasPartnerByItemId(int itemid)
        {
            foreach (PartnerItemContext item in MonoSingletonBase<ContextMgr>.Instance.Partner.ParterItems)
            {
                if (item.Id == itemid && item.IsOpen)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Requires the current partner to be open, since GetCurPartner returns null otherwise.
        /// Example: at Level 4, the costs of rows 1 to 3 are added back to Gold, and 16 levels are
        /// added to reach 20.
        /// </summary>
        public void SavePartnerTo20Level()
        {
            PartnerItemContext context = this.GetCurPartner();
            int total = 0;
            for (int i = 1; i < context.Level; i++)
            {
                int cost = ExtensionTool.ToInt(Singleton<ConfigData>.Instance.PartnerLevelData[context.Index * 100 + i]["Cost"]);
                total += cost;
            }
            MonoSingletonBase<ContextMgr>.Instance.UI.Gold += total;
            int addLevel = 20 - context.Level;
            ItemUtil.Add(context.Id, addLevel);
            context.Level = 20;
            context.UpdateLevel();
            AchievementCheckManager.Instance.Check(EveryDayTaskType.ShengJiTuoLuo, addLevel);
            InfoCollectEvent.PartnerInfo(this.GetLevelDic(context.Index));
        }

        /// <summary>
        /// Expects the context at its old Level. Level 0 is an unlock paid in item 2 that also
        /// refreshes the main scene partner; any other level is an upgrade paid in gold. After the
        /// extra item is added, the reported level is read back from ItemUtil.
        /// </summary>
        public void SavePartnerLevel(PartnerItemContext context)
        {
            if (context.Level == 0)
            {
                ItemUtil.Add(2, -context.GoldCount);
                MonoSingletonBase<MainSceneMgr>.Instance.UpdatePartner();
            }
            else
            {
                ItemUtil.Add(Item.Gold, -context.GoldCount);
            }

            ItemUtil.Add(context.Id, 1);
            if (context.Level == 0)
            {
                AchievementCheckManager.Instance.Check(AchievementType.YongYouTuoLuo, 1);
            }
            else
            {
                AchievementCheckManager.Instance.Check(EveryDayTaskType.ShengJiTuoLuo, 1);
            }
            InfoCollectEvent.PartnerInfo(new Dictionary<string, int> { { string.Format("PartnerLevel{0}", context.Index), ItemUtil.Get(context.Id) } });
        }

        /// <summary>
        /// Keeps the in-memory cache and the stored value in step under the same id.
        /// </summary>
        public void SaveSkillLevel(SkillItemContext context)
        {
            PartnerSkillLevel[context.Id] = context.Level.ToString();
            Singleton<DBMgr>.Instance.SavePublicInfo("PartnerSkillLevel", context.Id, context.Level.ToString());            
        }

        /// <summary>
        /// Grants level 1 only to a partner still at level 0; owned partners are left as they are.
        /// Only the first matching id is handled, and an unknown id changes nothing.
        /// </summary>
        public void SavePartner(int itemid)
        {
            PartnerItemContext collect = null;
            Collection<PartnerItemContext> items = MonoSingletonBase<ContextMgr>.Instance.Partner.ParterItems;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Id == itemid)
                {
                    collect = items[i];
                    if (collect.Level == 0)
                    {
                        collect.Level = 1;
                        collect.IsOpen = true;
                        collect.UpdateLevel();
                        MonoSingletonBase<MainSceneMgr>.Instance.UpdatePartner();
                    }
                    break;
                }
            }
        }
    }
}
