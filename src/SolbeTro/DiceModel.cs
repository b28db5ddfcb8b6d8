/*
 * Builds the dice item contexts from config and saved data, and performs gift draws for them.
 * InitContext sorts each config row by Type into DiceDress's normal or luck list, or otherwise
 * DicePartner's list, then loads saved state keyed by the context Id. GetRandomGifts rolls Times
 * weighted picks from the row's pool. It swaps in a fixed first-draw reward or a guaranteed trait
 * item for ten-draws, and converts already owned dress items into pieces on multi-draws. Items are
 * granted only when the box effect's callback runs.
 */
using SolbeTro;
using System.Collections.Generic;
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class DiceModel : Singleton<DiceModel>
    {

        public void InitContext()
        {
            var config = Singleton<ConfigData>.Instance.DiceInfo;
            var outCount = Singleton<DBMgr>.Instance.GetUserDic("DiceData");

            // The lists are cleared first because they are filled by Add, so a repeated call does
            // not duplicate items.
            MonoSingletonBase<ContextMgr>.Instance.DicePartner.ItemList.Clear();
            MonoSingletonBase<ContextMgr>.Instance.DiceDress.ItemList.Clear();
            MonoSingletonBase<ContextMgr>.Instance.DiceDress.LuckitemList.Clear();
            for (int i = 0; i < config.Count; i++)
            {
                var dic = config[i];
                DiceItemContext item = new DiceItemContext(dic);
                if (dic["Type"] == "1")
                {
                    MonoSingletonBase<ContextMgr>.Instance.DiceDress.ItemList.Add(item);
                }
                else if (dic["Type"] == "2")
                {
                    item.Id -= 3;  //取config中的ID 换成ContextMgr中的ID
                    MonoSingletonBase<ContextMgr>.Instance.DiceDress.LuckitemList.Add(item);
                }
                else
                {
                    MonoSingletonBase<ContextMgr>.Instance.DicePartner.ItemList.Add(item);
                }
                // Uses item.Id after the type 2 shift, so a type 2 row with config Id 5 reads
                // saved entry 2.
                item.InitData(outCount[item.Id]);
            }

            MonoSingletonBase<ContextMgr>.Instance.DicePartner.Egg = ItemUtil.Get(1130000);
        }

        /// <summary>
        /// Yields 100, or 200 once shop entry 4 is bought.
        /// </summary>
        public int GetMaxLuck()
        {
            return 100 + (ShopModel.IsBought(4.ToString()) ? 100 : 0);
        }

        public void GetRandomGifts(Dictionary<string,string> dic,bool isFirst = false)
        {
            var type = dic["Type"].ToInt();
            // Luck boxes spend NeedLuck of item 5, then recompute IsLuck from the remaining
            // amount.
            if (type == 2)
            {
                ItemUtil.Pay(5, MonoSingletonBase<ContextMgr>.Instance.DiceDress.NeedLuck);
                MonoSingletonBase<ContextMgr>.Instance.DiceDress.IsLuck = ItemUtil.Get(5) >=
                    MonoSingletonBase<ContextMgr>.Instance.DiceDress.NeedLuck;
            }

            // The three pool strings are parallel '|' lists. The index picked from the weights
            // selects both the id and the count.
            var itemids = dic["PoolItemId"].Split('|');
            var counts = dic["PoolItemCount"].Split('|');
            var weights = dic["PoolItemWeigth"].Split('|');
            List<int> getitemids = new List<int>();
            List<int> getcounts = new List<int>();
            var times = dic["Times"].ToInt();
            for (int i = 0; i < times; i++)
            {
                var temp = RandomUtil.RandomByWeights(weights);
                getitemids.Add(itemids[temp].ToInt());
                getcounts.Add(counts[temp].ToInt());
            }
            // First draw: the first roll is dropped and the FirstItem id|count pair is appended,
            // so the length stays Times. The saved key undoes the type 2 Id shift.
            if (isFirst)
            {
                var firstitems = dic["FirstItem"].Split('|');
                getitemids.RemoveAt(0);
                getcounts.RemoveAt(0);
                getitemids.Add(firstitems[0].ToInt());
                getcounts.Add(firstitems[1].ToInt());
                Singleton<DBMgr>.Instance.SaveValue("DiceData", "IsFirst", dic["Id"].ToInt() - (type == 2 ? 3 : 0), false.ToString());
            }
            else if (times == 10)
            {
                getitemids.RemoveAt(9);
                getcounts.RemoveAt(9);
                var rIndex = GetRandomGiftIndexByTrait(itemids, type == 2 ? 5 : 4);
                getitemids.Add(itemids[rIndex].ToInt());
                getcounts.Add(counts[rIndex].ToInt());
            }
            // Conversion applies only to multi-draws, so a single draw of an owned item grants the
            // item itself.
            if (times > 1)
            {
                ConvertItemPiece(getitemids, getcounts);
            }

            Sprite boxicon = ImageLoad.Instance.NewSprite(dic["Icon"]);

            Transform p = MonoSingletonBase<UIControllerMono>.Instance.AwardsMono.transform.parent;
            MonoSingletonBase<EffectMgr>.Instance.ShowBoxEffect(boxicon, p, getitemids, getcounts,
                () =>
                {
                    // The same lists passed to the effect are read here. Rewards reach the
                    // inventory only when this callback runs.
                    if (times > 1)
                    {
                        ShowItemListWin(getitemids, getcounts);
                    }
                    for (int i = 0; i < times; i++)
                    {
                        ItemUtil.Add(getitemids[i], getcounts[i]);
                    }
                });

            if (type == 1 || type == 2)
            {
                MonoSingletonBase<AchievementCheckManager>.Instance.Check(EveryDayTaskType.GouMaiZhuangBanBaoXiang, 1);
                MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.ChouQuZhuangBei, 1);
            }
        }

        /// <summary>
        /// Collects the pool indices whose item has the given trait and Type 12, then picks one
        /// uniformly. The integer Random.Range excludes its max. The pool needs at least one match,
        /// or the lookup throws.
        /// </summary>
        int GetRandomGiftIndexByTrait(string[] itemids,int trait)
        {
            var IdTraits = new List<int>();
            for (int i = 0; i < itemids.Length; i++)
            {
                var item = Singleton<ConfigData>.Instance.ItemConfig[itemids[i].ToInt()];
                if (item["Trait"].ToInt() == trait && item["Type"].ToInt() == 12)
                {
                    IdTraits.Add(i);
                }
            }
            var temp = Random.Range(0, IdTraits.Count);
            return IdTraits[temp];
        }

        /// <summary>
        /// Ownership is checked against the inventory before this draw is granted. An owned
        /// top-level item becomes 110000 with count × first-level PayPiece × ItemToXPiece(trait).
        /// Any other owned item becomes 100000 + id with count × PayPiece. Example: owned id 2001,
        /// PayPiece 10, count 1 becomes 102001 × 10.
        /// </summary>
        void ConvertItemPiece(List<int> getitemids, List<int> getcounts)
        {
            for (int i = 0; i < getitemids.Count; i++)
            {
                var itemid = getitemids[i];
                if (Singleton<ConfigData>.Instance.ItemConfig[itemid]["Type"] == "12" && ItemUtil.Get(itemid) > 0)
                {
                    var trait = Singleton<ConfigData>.Instance.ItemConfig[itemid]["Trait"].ToInt();
                    var oneitemPiece= Singleton<ConfigData>.Instance.DressLevelUp[trait * 100 + 1]["PayPiece"].ToInt();
                    if (Singleton<DressModel>.Instance.IsTopLevel(itemid))
                    {
                        var xitemCount = Singleton<DressModel>.Instance.ItemToXPiece(trait);
                        getitemids[i] = 110000;
                        getcounts[i] = getcounts[i] * oneitemPiece * xitemCount;
                    }
                    else
                    {
                        getitemids[i] = 100000 + itemid;
                        getcounts[i] = getcounts[i] * oneitemPiece;
                    }
                        
                }
            }
        }

        /// <summary>
        /// Window 5 receives ids and counts as a two-element list, ids first.
        /// </summary>
        void ShowItemListWin(List<int> getitemids, List<int> getcounts)
        {
            List<List<int>> lst = new List<List<int>>();
            lst.Add(getitemids);
            lst.Add(getcounts);
            MonoSingletonBase<WinManager>.Instance.OpenWin(5, lst);
        }
    }
}
