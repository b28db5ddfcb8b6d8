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
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic("OpenProp");
            List<OpenPropItemContext> collection = new List<OpenPropItemContext>();
            Dictionary<int, string> publicInfoDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropUISelectedState");
            Dictionary<int, string> dictionary3 = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropCount");
            foreach (Dictionary<string, string> dictionary4 in configDic.Values)
            {
                OpenPropItemContext item = new OpenPropItemContext();
                int key = ExtensionTool.ToInt(dictionary4["Id"]);
                int num2 = ExtensionTool.ToInt(configDic[key]["IconItemId"]);
                int propItemPayType = ExtensionTool.ToInt(configDic[key]["CostType"]);
                item.icon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[num2]["Icon"]);
                item.costIcon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[propItemPayType]["Icon"]);
                item.costCount = ExtensionTool.ToInt(configDic[key]["CostCount"]);
                item.isSelected = ExtensionTool.ToBool(publicInfoDict[key]);
                item.desc = configDic[key]["Desc"];
                item.ownCount = ExtensionTool.ToInt(dictionary3[key]);
                item.id = key;
                item.costType = propItemPayType;
                item.isShowToggle = (item.ownCount == 0) ? false : true;
                int num3 = ExtensionTool.ToInt(Singleton<ConfigData>.Instance.ItemConfig[num2]["Trait"]);
                item.backGround = ImageLoad.Instance.NewSprite("Dress/box0" + num3);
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
            collection.Sort((Comparison<OpenPropItemContext>) ((o1, o2) =>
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
            }));
            CollectionUtil.CopyTo<OpenPropItemContext>(collection, MonoSingletonBase<ContextMgr>.Instance.OpenProp.Items);
        }
        //个人总加成
        public Dictionary<int, float> GetPropertyAdd()
        {
            Dictionary<int, float> result = new Dictionary<int, float>();
            Dictionary<int, string> publicInfoDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropGameUsingState");
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic("OpenProp");
            foreach (int key in publicInfoDict.Keys)
            {
                bool flag = ExtensionTool.ToBool(publicInfoDict[key]);
                if (flag)
                {
                    int num2 = ExtensionTool.ToInt(configDic[key]["PropId"]);
                    if (num2 == 34)
                    {
                        DealWithMysteryToneUpPropertyAdd(result);
                    }
                    else
                    {
                        float num3 = StringExt.ToFloat(configDic[key]["PropValue"]);
                        result[num2] = num3;
                    }
                }
            }
            return result;
        }

        private void DealWithMysteryToneUpPropertyAdd(Dictionary<int, float> result)
        {
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic("MysteryToneUp");
            int id = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetGameInfo("MysteryToneUpUseId"));
            if (id == -1)
            {
                return;
            }
            Debug.LogWarning(id);
            Dictionary<string, string> dictionary2 = configDic[id];
            int num2 = ExtensionTool.ToInt(dictionary2["PropId"]);
            float num3 = StringExt.ToFloat(dictionary2["PropValue"]);
            result[num2] = num3;
        }

        public void AddItem(int ItemId, int count)
        {
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic("OpenProp");
            foreach (Dictionary<string, string> dictionary2 in configDic.Values)
            {
                if (ExtensionTool.ToInt(dictionary2["ItemId"]) == ItemId)
                {
                    int iD = ExtensionTool.ToInt(dictionary2["Id"]);
                    int num2 = ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropCount")[iD]);
                    num2 += count;
                    Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropCount", iD, num2.ToString());
                    return;
                }
            }
        }
    }
}
