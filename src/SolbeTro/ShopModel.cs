/*
 * Builds the shop list for one tab from the gift pack config. Every pack whose ShopTabIndex equals
 * the tab string becomes a ShopItemContext, and the list is sorted by display index. It then
 * replaces the contents of the shared shop collection in ContextMgr. IsBought sets the bought mark
 * from saved buy counts and the pack's buy type, and Init shows tab "0".
 */
using UnityEngine;
using System.Collections.Generic;
using CustomET;

namespace SolbeTro
{
    public class ShopModel: Singleton<ShopModel>
    {
        public ShopModel()
        {
             
        }

        public void Init()
        {
            GetContext("0");
              
        }

        public void GetContext(string tabIndex)
        {

            List<ShopItemContext> list = new List<ShopItemContext>();

            foreach (var item in Singleton<GiftPackModel>.Instance.infos.Values)
            {
                // Tabs are compared as strings, so the tab key must match the config text exactly.
                if (item["ShopTabIndex"] == tabIndex)
                {
                    ShopItemContext context = new ShopItemContext();
                    context.title = item["Title"];
                    context.icon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[CustomET.ExtensionTool.ToInt(item["ShopItemIcon"])]["Icon"]);

                    context.desc = item["ShopItemDesc"];
                    context.isBought =IsBought(item["Id"]);
                    context.displayIndex = CustomET.ExtensionTool.ToInt(item["ShopDisplayIndex"]);
                    context.giftPackId = CustomET.ExtensionTool.ToInt(item["Id"]);
                    list.Add(context);
                }
            }

            // Sorts ascending by ShopDisplayIndex, so indexes 3, 1, 2 come out as 1, 2, 3.
            list.Sort((ShopItemContext o1, ShopItemContext o2) => {
                if (o1.displayIndex < o2.displayIndex)
                {
                    return -1;
                }
                return o1.displayIndex > o2.displayIndex ? 1 : 0;
            });
            // The collection is cleared and refilled in place, so bound views keep the same
            // collection between tab switches.
            MonoSingletonBase<ContextMgr>.Instance.Shop.shopItems.Clear();
            foreach (var a in list)
            {
                MonoSingletonBase<ContextMgr>.Instance.Shop.shopItems.Add(a);
            }
        }

        public static bool IsBought(string id)
        {
            // GiftBuyTimes holds one count per pack by position, so id "3" reads entry 2.
            int buyCount = CustomET.ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetPublicInfo("GiftBuyTimes")[CustomET.ExtensionTool.ToInt(id) - 1]);

            Dictionary<int, Dictionary<string, string>> shopInfo = Singleton<DBMgr>.Instance.GetConfigDic("GiftPack");
            int type = CustomET.ExtensionTool.ToInt(shopInfo[CustomET.ExtensionTool.ToInt(id)]["ShopBuyType"]);
            // Only buy type 0 packs are marked bought, and only once bought at least once; every
            // other type always shows as not bought.
            if (type == 0)
            {
                if (buyCount >= 1)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
