/*
 * Keeps the skateboard list in ContextMgr.Skate in step with config and owned items. InitContext
 * rebuilds one SkateItemContext per SkateInfo entry, opens those already held and refreshes the
 * scene board. The other queries read that list, so they rely on InitContext having run. PropList
 * strings of propId,value pairs split by '|' feed both the bonus texts and GetPropertyAdd.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomET;
using System;

namespace SolbeTro
{
    public class SkateModel : Singleton<SkateModel>
    {

        public Dictionary<int, Dictionary<string, string>> PartnerLevelData;
        public SkateModel()
        {

        }

        public void InitContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.Skate.SkateItems.Clear();

            var datas = Singleton<ConfigData>.Instance.SkateInfo;
            int count = 0;
            foreach (var item in datas)
            {
                int id = item.Key;
                string[] strs = item.Value["PropList"].Split('|');

                // Index counts up from 1 in SkateInfo order. IsOpen is true when at least one of
                // the board's item id is held. Gift1 to Gift4 are the first four PropList entries
                // as text.
                SkateItemContext context = new SkateItemContext
                {
                    Index = count + 1,
                    Id = id,
                    Name = Singleton<ConfigData>.Instance.ItemConfig[id]["Name"],
                    Model = Singleton<ConfigData>.Instance.ItemConfig[id]["Model"],
                    BgImg = ImageLoad.Instance.NewSprite("Partner/bgPet0" + Singleton<ConfigData>.Instance.ItemConfig[id]["Trait"]),
                    IsOpen = ItemUtil.Get(id) > 0,
                    Cost = CustomET.ExtensionTool.ToInt(item.Value["Cost"]),
                    Gift1 = GetGiftDec(0, strs),
                    Gift2 = GetGiftDec(1, strs),
                    Gift3 = GetGiftDec(2, strs),
                    Gift4 = GetGiftDec(3, strs)
                };
                count++;
                MonoSingletonBase<ContextMgr>.Instance.Skate.SkateItems.Add(context);
            }
            MonoSingletonBase<MainSceneMgr>.Instance.UpdateSkate();
        }

        private string GetGiftDec(int v, string[] list)
        {
            // A missing entry gives an empty string. Otherwise the PropConfig text for the prop id
            // is used as a format string with the value as {0}. For example, PropList "3,10|5,20"
            // gives PropConfig[3] filled with "10" for v 0, and an empty string for v 2.
            if (list.Length <= v) return string.Empty;

            string[] prop = list[v].Split(',');
            return string.Format(Singleton<ConfigData>.Instance.PropConfig[prop[0].ToInt()], prop[1]);
        }

        public SkateItemContext GetCurSkate()
        {
            var skates = MonoSingletonBase<ContextMgr>.Instance.Skate.SkateItems;
            for (int i = 0; i < skates.Count; i++)
            {
                // Returns null when no open board has the partner id.
                if (skates[i].Id == MonoSingletonBase<ContextMgr>.Instance.UI.Partner
                    && skates[i].IsOpen)
                {
                    return skates[i];
                }
            }
            return null;
        }

        public int GetSkateCount()
        {
            var skates = MonoSingletonBase<ContextMgr>.Instance.Skate.SkateItems;
            int count = 0;
            for (int i = 0; i < skates.Count; i++)
            {
                if (skates[i].IsOpen)
                {
                    count++;
                }
            }
            return count;
        }

        public bool HasFirstSkate()
        {
            var skates = MonoSingletonBase<ContextMgr>.Instance.Skate.SkateItems;
            // Needs a non-empty list; the first board is whichever SkateInfo entry came first.
            return skates[0].IsOpen;
        }

        public Dictionary<int, float> GetPropertyAdd()
        {
            Dictionary<int, float> propertys = new Dictionary<int, float>();
            var skates = MonoSingletonBase<ContextMgr>.Instance.Skate.SkateItems;

            for (int i = 0; i < skates.Count; i++)
            {
                // Only the board matching the partner id is read, and IsOpen is not checked; no
                // match yields an empty dictionary.
                if (skates[i].Id == MonoSingletonBase<ContextMgr>.Instance.UI.Partner)
                {
                    var skatedata = Singleton<ConfigData>.Instance.SkateInfo[skates[i].Id];
                    var propstr = skatedata["PropList"];
                    string[] props = propstr.Split('|');
                    for (int j = 0; j < props.Length; j++)
                    {
                        var prop = props[j].Split(',');
                        // Each prop id may appear only once per PropList, since Dictionary.Add
                        // throws on a repeated key.
                        propertys.Add(prop[0].ToInt(), prop[1].ToFloat());
                    }
                    break;
                }
            }

            return propertys;
        }

        //存储滑板
        public void SaveSkate(SkateItemContext context)
        {
            // Adds one of the board's item and subtracts Cost from item 2; the gem check is done
            // by the caller beforehand.
            ItemUtil.Add(context.Id, 1);
            ItemUtil.Add(2, -context.Cost);

            var taskState = (EveryDayTaskState)Singleton<DBMgr>.Instance.GetGameInfo("EveryDaySpecailTaskState").ToInt();
            // Only a NotFinish daily special task state is overwritten, with 0; other states stay
            // as they are.
            if (taskState == EveryDayTaskState.NotFinish)
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("EveryDaySpecailTaskState", 0.ToString());
            }
        }

        public void SaveSkateByItemId(int itemid)
        {
            SkateItemContext skate = null;

            var skates = MonoSingletonBase<ContextMgr>.Instance.Skate.SkateItems;

            for (int i = 0; i < skates.Count; i++)
            {
                if (skates[i].Id == itemid)
                {
                    skate = skates[i];
                    // Unlocks without any item or gem change; an id not in the list does nothing.
                    skate.UnLockDo();

                    return;
                }
            }
        }
    }
}
