/*
 * Keeps the player's item amounts and applies changes to them. Init loads the ItemCount column
 * from DBMgr into a static dictionary. Add looks up each item's config Type and sends the change
 * to one place: UI fields on ContextMgr for currencies, model singletons for some id ranges and
 * types, or the dictionary, which it then persists. Get reads from the same places. Pay checks Get
 * before calling Add with a negative amount. Get calls Init itself if needed, but Add and Set need
 * Init to have run first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CustomET;
using SolbeTro;
using UnityEngine;

public class ItemUtil
{
    /// <summary>
    /// Counts are held as strings. Each read parses them with ExtensionTool.ToInt, and each write
    /// stores them back with ToString.
    /// </summary>
    private static Dictionary<int, string> ItemCount;

    public static void Init()
    {
        ItemCount = Singleton<DBMgr>.Instance.GetUserColumnDic("ItemCount", "Count");
    }

    public static void Add(int itemId, int count)
    {
        Add(itemId.ToString(), count);
    }

    public static void Add(string itemId, int count)
    {
        Dictionary<int, Dictionary<string, string>> cfg = Singleton<ConfigData>.Instance.ItemConfig;
        // Type is read before any branch, so an id missing from ItemConfig throws here even for
        // currency ids.
        var type = ExtensionTool.ToInt(cfg[ExtensionTool.ToInt(itemId)]["Type"]);
        // 1 金币
        // 2 砖石
        // 3 体力
        // 5 幸运骰子
        if (itemId == "1")
        {
            MonoSingletonBase<ContextMgr>.Instance.UI.Gold += count;
            // Only spending is reported. The absolute value goes to both the daily-task check and
            // the achievement check; for example, count -50 reports 50.
            if (count < 0)
            {
                MonoSingletonBase<AchievementCheckManager>.Instance.Check(EveryDayTaskType.XiaoHaoJinBi,
                    Mathf.Abs(count));
                MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.XiaoHaoJinBi,
                    Mathf.Abs(count));
            }

            return;
        }

        if (itemId == "2")
        {
            MonoSingletonBase<ContextMgr>.Instance.UI.Gem += count;
            // Only gains count toward the gem achievement; spending is not reported.
            if (count > 0) MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.ZhuanShiHuoDe, count);
            return;
        }

        if (itemId == "3")
        {
            //这个判断是为了解决功能开发时体力在引导之后分配的bug
            if (MonoSingletonBase<ContextMgr>.Instance.UI != null)
                MonoSingletonBase<ContextMgr>.Instance.UI.Power += count;
            else
                Singleton<DBMgr>.Instance.SaveGameInfo("Power",
                    (ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetGameInfo("Power")) + count).ToString());
            return;
        }

        if (itemId == "4")
        {
            MonoSingletonBase<ContextMgr>.Instance.UI.Glory += count;
            return;
        }

        if (itemId == "5")
        {
            var maxLuck = Singleton<DiceModel>.Instance.GetMaxLuck();
            // The sum is capped at the dice model's maximum. For example, Luck 8 plus 5 with a
            // maximum of 10 sets Luck to 10.
            if (MonoSingletonBase<ContextMgr>.Instance.UI.Luck + count > maxLuck)
                MonoSingletonBase<ContextMgr>.Instance.UI.Luck = maxLuck;
            else
                MonoSingletonBase<ContextMgr>.Instance.UI.Luck += count;
            return;
        }

        if (itemId == "110000")
        {
            MonoSingletonBase<ContextMgr>.Instance.UI.DressPieceCount += count;
            return;
        }

        if (itemId == "120000")
        {
            MonoSingletonBase<ContextMgr>.Instance.UI.PartnerPieceCount += count;
            return;
        }

        // Ids from 121001 to 124002 return without any change, before the type checks are reached.
        if (ExtensionTool.ToInt(itemId) >= 121001 && ExtensionTool.ToInt(itemId) <= 124002) return;

        // This id range is tested before the Type checks, so these ids go to DressModel whatever
        // their Type is.
        if (ExtensionTool.ToInt(itemId) >= 111101 && ExtensionTool.ToInt(itemId) <= 114504)
        {
            //时装碎片
            Singleton<DressModel>.Instance.SaveDressPiece(ExtensionTool.ToInt(itemId), count);
            return;
        }
        else if (type == 4)
        {
            Singleton<OpenPropModel>.Instance.AddItem(ExtensionTool.ToInt(itemId), count);
            return;
        }
        else if (type == 11)
        {
            //角色
            Singleton<RoleModel>.Instance.SaveRole(ExtensionTool.ToInt(itemId));
            return;
        }
        else if (type == 12)
        {
            Singleton<DressModel>.Instance.SaveDress(ExtensionTool.ToInt(itemId));
            return;
        }
        else if (type == 13)
        {
            // Unlike the other Type branches, type 13 has no return, so it also falls through to
            // the ItemCount update below.
            Singleton<PartnerModel>.Instance.SavePartner(ExtensionTool.ToInt(itemId));
        }

        // Ids missing from ItemCount are logged and dropped, so the change is neither counted nor
        // saved.
        if (!ItemCount.ContainsKey(ExtensionTool.ToInt(itemId)))
        {
            Debug.LogError("ItemCount表不包含itemId " + itemId + " 通知小王同步Item表到ItemCount");
            return;
        }

        // For example, a stored "3" with count 2 becomes "5", and that value is then written to
        // the database.
        ItemCount[ExtensionTool.ToInt(itemId)] =
            (ExtensionTool.ToInt(ItemCount[ExtensionTool.ToInt(itemId)]) + count).ToString();
        Singleton<DBMgr>.Instance.SaveValue("ItemCount", "Count", ExtensionTool.ToInt(itemId),
            ItemCount[ExtensionTool.ToInt(itemId)]);
        // The egg count is mirrored to DicePartner only after the stored count has been saved.
        if (itemId == "1130000") MonoSingletonBase<ContextMgr>.Instance.DicePartner.Egg += count;

        // Type 24 items are both counted and saved to SkateModel.
        if (type == 24) Singleton<SkateModel>.Instance.SaveSkateByItemId(ExtensionTool.ToInt(itemId));
    }

    /// <summary>
    /// When Get is below cost, this shows a tip naming the item and returns false with nothing
    /// changed. Otherwise it calls Add with -cost; for example, 100 held and cost 30 leaves 70.
    /// </summary>
    public static bool Pay(int itemId, int cost)
    {
        if (Get(itemId) < cost)
        {
            var itemName = Singleton<ConfigData>.Instance.ItemConfig[itemId]["Name"];
            UIManager.Tip(itemName + "不足！", null);
            return false;
        }

        Add(itemId, -cost);
        return true;
    }

    /// <summary>
    /// Set writes only the dictionary and the database; it does not touch the UI fields that Add
    /// uses. It skips the write when the value is unchanged, and it throws for ids missing from
    /// ItemCount.
    /// </summary>
    public static void Set(int itemId, int total)
    {
        if (total == ExtensionTool.ToInt(ItemCount[itemId])) return;
        ItemCount[itemId] = total.ToString();
        Singleton<DBMgr>.Instance.SaveValue("ItemCount", "Count", itemId, ItemCount[itemId]);
    }

    public static int Get(int itemId)
    {
        if (ItemCount == null) Init();
        var type = ExtensionTool.ToInt(Singleton<ConfigData>.Instance.ItemConfig[itemId]["Type"]);
        if (itemId == Item.Gold) return MonoSingletonBase<ContextMgr>.Instance.UI.Gold;
        if (itemId == 2) return MonoSingletonBase<ContextMgr>.Instance.UI.Gem;
        if (itemId == 3) return MonoSingletonBase<ContextMgr>.Instance.UI.Power;
        if (itemId == 5) return MonoSingletonBase<ContextMgr>.Instance.UI.Luck;
        if (itemId == 4) return MonoSingletonBase<ContextMgr>.Instance.UI.Glory;
        if (itemId == 110000) return MonoSingletonBase<ContextMgr>.Instance.UI.DressPieceCount;
        if (itemId == 120000) return MonoSingletonBase<ContextMgr>.Instance.UI.PartnerPieceCount;
        // Type 12 items return DressModel's level rather than a stored count.
        if (type == 12)
            return Singleton<DressModel>.Instance.GetDressLevel(itemId);
        return ExtensionTool.ToInt(ItemCount[itemId]);
    }

    public static bool IsPiece(int itemId)
    {
        var cfg = Singleton<ConfigData>.Instance.ItemConfig;
        var type = ExtensionTool.ToInt(cfg[itemId]["Type"]);
        // Types 15 to 20, inclusive, count as pieces.
        if (type >= 15 && type <= 20) return true;
        return false;
    }
}
