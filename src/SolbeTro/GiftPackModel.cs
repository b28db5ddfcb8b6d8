/*
 * Builds the view data for a gift-pack popup from the "GiftPack" config table. Init caches that
 * table in infos, keyed by pack id and then by column name, and GetContext needs it to have run
 * first. GetContext resolves the window prefab, cost, tip and button texts from
 * PayControlJsonData, award slots parsed from a '|'/',' encoded column, and description slots. It
 * also reads the pack's purchase count and bought state. For pack 1, CheckZunXiangLiBao can
 * overwrite the configured awards with fixed ones before they reach the slots. GetCost and
 * GetTitle read the table afresh, so they do not depend on Init.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomET;

namespace SolbeTro
{
    public class GiftPackModel : Singleton<GiftPackModel>
    {
        public Dictionary<int, Dictionary<string, string>> infos;
        public void Init()
        {
            infos = Singleton<DBMgr>.Instance.GetConfigDic("GiftPack");

        }

        public GiftPackContext GetContext(int id)
        {
            GiftPackContext giftPackContext = new GiftPackContext();
            giftPackContext.title = infos[id]["Title"];
            // PrefabId is 1-based into PopWinManager.GiftPacks, so PrefabId 1 selects
            // GiftPacks[0].
            giftPackContext.window = MonoSingletonBase<PopWinManager>.Instance.GiftPacks[(infos[id]["PrefabId"]).ToInt() - 1];
            Debug.LogWarning(giftPackContext.window);
            giftPackContext.cost = infos[id]["Cost"].ToFloat();
            giftPackContext.tip = PayControl.GetRepalceContent(Singleton<PayControlJsonData>.Instance.GetString("chargingCueContent"),id);
            var awardsContexts = GetAwardsContexts(infos[id]["Awards"]);
            // This must run before the award slots are filled so that any replaced entries are
            // what gets shown; when it fires, the Awards column must yield at least three entries.
            CheckZunXiangLiBao(awardsContexts, id);
            // Each slot takes the matching entry when present, otherwise null, so a pack with two
            // awards leaves award3 to award5 null.
            giftPackContext.award1 = (awardsContexts == null || awardsContexts.Length < 1) ? null : awardsContexts[0];
            giftPackContext.award2 = (awardsContexts == null || awardsContexts.Length < 2) ? null : awardsContexts[1];
            giftPackContext.award3 = (awardsContexts == null || awardsContexts.Length < 3) ? null : awardsContexts[2];
            giftPackContext.award4 = (awardsContexts == null || awardsContexts.Length < 4) ? null : awardsContexts[3];
            giftPackContext.award5 = (awardsContexts == null || awardsContexts.Length < 5) ? null : awardsContexts[4];
            var descs = GetDescs(infos[id]["Descs"]);
            giftPackContext.desc1 = (descs == null || descs.Length < 1) ? null : descs[0];
            giftPackContext.desc2 = (descs == null || descs.Length < 2) ? null : descs[1];
            giftPackContext.desc3 = (descs == null || descs.Length < 3) ? null : descs[2];
            // For this title the Descs column must hold four entries. The first pair is used on
            // the RoleUI page or in RunScene, and the second pair everywhere else.
            if (giftPackContext.title == "一键满级")
            {
                if (MonoSingletonBase<ContextMgr>.Instance.UI.Page == "RoleUI" || Application.loadedLevelName == "RunScene")
                {
                    giftPackContext.desc1 = descs[0];
                    giftPackContext.desc2 = descs[1];
                }
                else
                {
                    giftPackContext.desc1 = descs[2];
                    giftPackContext.desc2 = descs[3];
                }
            }
            var gameSceneDescs = GetDescs(infos[id]["GameSceneDescs"]);
            giftPackContext.GameSceneDesc1 = (gameSceneDescs == null || gameSceneDescs.Length < 1) ? null : gameSceneDescs[0];
            giftPackContext.GameSceneDesc2 = (gameSceneDescs == null || gameSceneDescs.Length < 2) ? null : gameSceneDescs[1];
            giftPackContext.GameSceneDesc3 = (gameSceneDescs == null || gameSceneDescs.Length < 3) ? null : gameSceneDescs[2];
            var otherDescs = GetDescs(infos[id]["OtherDescs"]);
            giftPackContext.otherDesc1 = (otherDescs == null || otherDescs.Length < 1) ? null : otherDescs[0];
            giftPackContext.otherDesc2 = (otherDescs == null || otherDescs.Length < 2) ? null : otherDescs[1];
            giftPackContext.otherDesc3 = (otherDescs == null || otherDescs.Length < 3) ? null : otherDescs[2];
            giftPackContext.closeBtnIcon = ImageLoad.Instance.NewSprite(infos[id]["CloseBtnIcon"]);
            giftPackContext.getBtnText = PayControl.GetRepalceContent(Singleton<PayControlJsonData>.Instance.GetString("chargingButtrnContent"),id);

            // The config value 1 shows the cancel button, and any other value hides it.
            giftPackContext.isShowCancelBtn = Singleton<PayControlJsonData>.Instance.GetInt("twoButtrn") == 1 ? true : false;
            giftPackContext.giftPackId = id;
            // "GiftBuyTimes" is indexed by pack id minus one, so pack 3 reads element 2.
            giftPackContext.buyCount = Singleton<DBMgr>.Instance.GetPublicInfo("GiftBuyTimes")[id - 1].ToInt();
            giftPackContext.isShowGetBtn = !ShopModel.IsBought(giftPackContext.giftPackId.ToString());
            return giftPackContext;
        }



        /// <summary>
        /// An empty string yields null rather than an empty array, and the callers' null checks
        /// cover that case.
        /// </summary>
        public static AwardsContext[] GetAwardsContexts(string content)
        {
            if (content.Length == 0)
            {
                return null;
            }
            // Entries are split on '|', and each is parsed by GetAwardsContext.
            string[] contents = content.Split('|');
            int length = contents.Length;
            AwardsContext[] awardsContexts = new AwardsContext[length];
            for (int i = 0; i < length; i++)
            {
                awardsContexts[i] = GetAwardsContext(contents[i]);
            }
            return awardsContexts;
        }
        /// <summary>
        /// Expects "itemId,count,iconId,desc", for example "5,10,7,text" gives item 5, count 10,
        /// and the icon of item 7.
        /// </summary>
        public static AwardsContext GetAwardsContext(string content)
        {
            string[] s = content.Split(',');
            AwardsContext awardsContext = new AwardsContext();
            awardsContext.itemId = s[0].ToInt();
            awardsContext.itemCount = s[1].ToInt();
            awardsContext.itemIconId = s[2].ToInt();
            awardsContext.itemIcon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[awardsContext.itemIconId]["Icon"]);
            int trait = Singleton<ConfigData>.Instance.ItemConfig[awardsContext.itemId]["Trait"].ToInt();
            // The background is chosen by the item's Trait, so trait 3 loads "Dress/box03".
            awardsContext.backGround = ImageLoad.Instance.NewSprite("Dress/box0" + trait);
            awardsContext.itemDesc = s[3];
            return awardsContext;
        }

        /// <summary>
        /// Returns null for an empty string, otherwise the '|'-separated pieces in order.
        /// </summary>
        public string[] GetDescs(string content)
        {
            if (content.Length == 0)
            {
                return null;
            }
            string[] contents = content.Split('|');
            return contents;
        }


        public string GetPayCode(int id)
        {
            return infos[id]["PayCode"];
        }

        /// <summary>
        /// For pack 1, when PayControl reports the change, it replaces the first three award slots
        /// in place with fixed item, count and icon values.
        /// </summary>
        void CheckZunXiangLiBao(AwardsContext[] awardsContexts, int id)
        {
            if (id ==1 && Singleton<PayControl>.Instance.CheckZunXiangLiBaoChange())
            {
                awardsContexts[0] = NewAwardsContext(1, 20000, 8000001);
                awardsContexts[1] = NewAwardsContext(2, 200, 8000006);
                awardsContexts[2] = NewAwardsContext(3, 30, -1);
            }
        }
        /// <summary>
        /// An iconId of -1 falls back to the item's own icon. The description is built as the
        /// item's Name, then "x", then the count, and no background sprite is set.
        /// </summary>
        AwardsContext NewAwardsContext(int itemId, int count,int iconId = -1)
        {
            Dictionary<int, Dictionary<string, string>> itemConfigs = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            AwardsContext awardsContext = new AwardsContext();
            awardsContext.itemId = itemId;
            awardsContext.itemCount = count;
            iconId = iconId != -1 ? iconId : itemId;
            awardsContext.itemIcon =ImageLoad.Instance.NewSprite(itemConfigs[iconId]["Icon"]);
            awardsContext.itemDesc = itemConfigs[itemId]["Name"] + "x" + awardsContext.itemCount;
            return awardsContext;
        }

        public static float GetCost(int giftPackId)
        {
            Dictionary<int, Dictionary<string, string>> configDict = Singleton<DBMgr>.Instance.GetConfigDic("GiftPack");
            return configDict[giftPackId]["Cost"].ToFloat();
        }

        public static string GetTitle(int giftPackId)
        {
            Dictionary<int, Dictionary<string, string>> configDict = Singleton<DBMgr>.Instance.GetConfigDic("GiftPack");
            return configDict[giftPackId]["Title"].ToString();
        }
    }
}
