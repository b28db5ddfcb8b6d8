/*
 * Builds the prop list from the OpenProp config and saved public info, sums the bonuses of props
 * marked in use, and adds owned counts when items are granted. GetContext joins each config row
 * with its selected state and owned count, sorts the rows by id ascending, and copies them into
 * ContextMgr's OpenProp items; Init only calls it. GetPropertyAdd maps property ids to values,
 * with property 34 replaced by the chosen MysteryToneUp entry.
 */
using ExtensionTool = CustomET.ExtensionTool;

namespace SolbeTro
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class OpenPropModel : Singleton<OpenPropModel>
    {
        public OpenPropModel()
        {
        }

        public void Init()
        {
            this.GetContext();
        }

        public void GetContext()
        {
            // Every config Id needs entries in both public info dictionaries, or the lookups below
            // throw.
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic("OpenProp");
            List<OpenPropItemContext> collection = new List<OpenPropItemContext>();
            Dictionary<int, string> publicInfoDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropUISelectedState");
            Dictionary<int, string> countDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropCount");
            foreach (Dictionary<string, string> config in configDic.Values)
            {
                OpenPropItemContext item = new OpenPropItemContext();
                int key = ExtensionTool.ToInt(config["Id"]);
                int iconItemId = ExtensionTool.ToInt(configDic[key]["IconItemId"]);
                int propItemPayType = ExtensionTool.ToInt(configDic[key]["CostType"]);
                item.icon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[iconItemId]["Icon"]);
                item.costIcon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[propItemPayType]["Icon"]);
                item.costCount = ExtensionTool.ToInt(configDic[key]["CostCount"]);
                item.isSelected = ExtensionTool.ToBool(publicInfoDict[key]);
                item.desc = configDic[key]["Desc"];
                item.ownCount = ExtensionTool.ToInt(countDict[key]);
                item.id = key;
                item.costType = propItemPayType;
                // The toggle shows only when at least one is owned.
                item.isShowToggle = (item.ownCount == 0) ? false : true;
                int trait = ExtensionTool.ToInt(Singleton<ConfigData>.Instance.ItemConfig[iconItemId]["Trait"]);
                // The sprite path is picked by the icon item's trait; for example, trait 3 gives
                // Dress/box03.
                item.backGround = ImageLoad.Instance.NewSprite("Dress/box0" + trait);
                // When prop 1 is owned and an entry is chosen, its description becomes that
                // MysteryToneUp entry's name in red. A saved id of -1 means none is chosen.
                if (key == 1 && item.ownCount > 0)
                {
                    int id = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetGameInfo("MysteryToneUpUseId"));
                    if (id != -1)
                    {
                        item.desc = "<color=#ff0000>" + Singleton<DBMgr>.Instance.GetConfigDic("MysteryToneUp")[id]["Name"] + "</color>";
                    }
                }
                collection.Add(item);
            }
            // Sorting by ascending id makes the list follow config ids, whatever order the
            // dictionary enumerates.
            collection.Sort((o1, o2) =>
            {
                if (o2.id > o1.id)
                {
                    return -1;
                }
                if (o2.id < o1.id)
                {
                    return 1;
                }
                return 0;
            });
            CollectionUtil.CopyTo<OpenPropItemContext>(collection, MonoSingletonBase<ContextMgr>.Instance.OpenProp.Items);
        }
        //个人总加成
        public Dictionary<int, float> GetPropertyAdd()
        {
            // Keys come from the in-use state, not the selected state read by GetContext. A later
            // prop with the same PropId overwrites the earlier value instead of adding to it.
            Dictionary<int, float> result = new Dictionary<int, float>();
            Dictionary<int, string> publicInfoDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropGameUsingState");
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic("OpenProp");
            foreach (int key in publicInfoDict.Keys)
            {
                if (ExtensionTool.ToBool(publicInfoDict[key]))
                {
                    int propId = ExtensionTool.ToInt(configDic[key]["PropId"]);
                    // PropId 34 takes its value from the chosen MysteryToneUp entry, stored under
                    // that entry's own property id.
                    if (propId == 34)
                    {
                        DealWithMysteryToneUpPropertyAdd(result);
                    }
                    else
                    {
                        float propValue = StringExt.ToFloat(configDic[key]["PropValue"]);
                        result[propId] = propValue;
                    }
                }
            }
            return result;
        }

        private void DealWithMysteryToneUpPropertyAdd(Dictionary<int, float> result)
        {
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic("MysteryToneUp");
            int id = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetGameInfo("MysteryToneUpUseId"));
            // -1 means no entry is chosen, so nothing is added.
            if (id == -1)
            {
                return;
            }
            Debug.LogWarning(id);
            Dictionary<string, string> config = configDic[id];
            int propId = ExtensionTool.ToInt(config["PropId"]);
            float propValue = StringExt.ToFloat(config["PropValue"]);
            result[propId] = propValue;
        }

        /// <summary>
        /// Finds the first config row whose ItemId matches, adds count to its saved owned count and
        /// stops. Example: saved 2 plus count 3 saves 5. Items without a row are ignored.
        /// </summary>
        public void AddItem(int ItemId, int count)
        {
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic("OpenProp");
            foreach (Dictionary<string, string> config in configDic.Values)
            {
                if (ExtensionTool.ToInt(config["ItemId"]) == ItemId)
                {
                    int id = ExtensionTool.ToInt(config["Id"]);
                    int ownCount = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropCount")[id]);
                    ownCount += count;
                    Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropCount", id, ownCount.ToString());
                    return;
                }
            }
        }
    }
}
