/*
 * Builds the item popup context. It merges award lists from the sources named in a '|'-separated
 * string: "must" is the fixed GameInfo list FeedBackMustAwards, "level" is the current level's
 * Awards3, and "acc" is Awards3 of every level from the popRule threshold up to the current one.
 * Counts are summed per item id, and the first three merged items become award1 to award3. It then
 * decides whether the claim button shows and fills the descriptions through GetDesc, which
 * BuyGiftCallBack also calls after a purchase.
 */
using System.Collections.Generic;
using System.Linq;
using CustomET;

namespace SolbeTro
{
    public class AccountLevelUpItemAwardModel : Singleton<AccountLevelUpItemAwardModel>
    {
        //sType   [must|level|acc]
        public AccountLevelUpItemAwardContext GetContext(string sTypes)
        {
            AccountLevelUpItemAwardContext context = new AccountLevelUpItemAwardContext();

            //获得等级表。
            var levelConfigs = DBMgr.Instance.GetConfigDic("AccountLevel");

            //礼包的最低要求(特殊处理50级以下，显示购买界面。)
            int limitLevel = PayControlJsonData.Instance.GetIntOfSpecialGiftsMap(type: 3, key: "popRule");

            //是否首次升级开启该界面
            bool isFirstOpen = DBMgr.Instance.GetUserList("GameInfo")[0]["isFeedBackLevel"].ToBool();

            List<AwardsContext> awards = new List<AwardsContext>();

            string[] types = sTypes.Split('|');
            foreach (var t in types)
            {
                if (t == "must")
                {
                    awards = Combine(awards, GetMustAwards());
                }
                if (t == "level")
                {
                    awards = Combine(awards, GetLevelAwards(ContextMgr.Instance.UI.Level));
                }
                if (t == "acc")
                {
                    awards = Combine(awards, GetAccumulativeAwards());
                }
            }

            AwardsContext[] arr = awards.ToArray();
            // ToArray never returns null, so only the length checks matter. Merged items past the
            // third are not shown.
            context.award1 = (arr == null || arr.Length < 1) ? null : arr[0];
            context.award2 = (arr == null || arr.Length < 2) ? null : arr[1];
            context.award3 = (arr == null || arr.Length < 3) ? null : arr[2];

            // The claim is free below the threshold or once the flag is set, and otherwise the
            // pack must be bought. With a threshold of 50: level 30 is free, and level 60 with the
            // flag false needs a purchase.
            if (ContextMgr.Instance.UI.Level < limitLevel)
            {
                //50级以下不可购买。
                context.isGetBtnVisible = true;
            }
            else if (isFirstOpen)
            {
                //首次弹出该界面。
                context.isGetBtnVisible = true;
            }
            else
            {
                //其他情况。
                context.isGetBtnVisible = false;
            }

            GetDesc(context);

            return context;
        }

        /// <summary>
        /// 获得描述。
        /// </summary>
        public void GetDesc(AccountLevelUpItemAwardContext context)
        {
            var levelConfigs = DBMgr.Instance.GetConfigDic("AccountLevel");

            // When visible, both lines come from the level row's Desc1 and Desc2. When hidden,
            // desc1 shows the Cost of pack 5 and desc2 is not written.
            if (context.isGetBtnVisible)
            {
                context.desc1 = levelConfigs[ContextMgr.Instance.UI.Level]["Desc1"];
                context.desc2 = levelConfigs[ContextMgr.Instance.UI.Level]["Desc2"];
            }
            else
            {
                context.desc1 = "1.等级回馈,信息费" + Singleton<GiftPackModel>.Instance.infos[5]["Cost"] + "元";
            }
        }

        //根据等级，得到该等级的奖励。
        private List<AwardsContext> GetLevelAwards(int level)
        {
            var levelConfigs = DBMgr.Instance.GetConfigDic("AccountLevel");

            List<AwardsContext> contexts = new List<AwardsContext>();
            // Reads the Awards3 column, which is the item award set for a level.
            contexts.AddRange(GiftPackModel.GetAwardsContexts(levelConfigs[level]["Awards3"]));
            return contexts;
        }

        private List<AwardsContext> GetMustAwards()
        {
            List<AwardsContext> contexts = new List<AwardsContext>();
            AwardsContext[] acs = GiftPackModel.GetAwardsContexts(DBMgr.Instance.GetGameInfo("FeedBackMustAwards"));
            foreach (var ac in acs)
            {
                contexts.Add(ac);
            }
            return contexts;
        }
        //获得累积奖励。
        private List<AwardsContext> GetAccumulativeAwards()
        {
            //礼包的最低要求(特殊处理strAwards，不强制买。)
            int limitLevel = PayControlJsonData.Instance.GetIntOfSpecialGiftsMap(type: 3, key: "popRule");

            // Below the threshold "acc" adds nothing.
            if (ContextMgr.Instance.UI.Level < limitLevel)
            {
                return new List<AwardsContext>();
            }

            List<AwardsContext> tmp = new List<AwardsContext>();
            // The range is inclusive at both ends: threshold 50 at level 52 sums levels 50, 51 and
            // 52.
            for (int i = limitLevel; i <= ContextMgr.Instance.UI.Level; i++)
            {
                tmp.AddRange(GetLevelAwards(i));
            }
            return tmp;
        }

        /// <summary>
        /// Merges two lists by itemId, summing counts of repeated ids: item 7 x2 in acs1 and item 7
        /// x3 in acs2 give one item 7 x5. acs1 must not be null, while a null acs2 is skipped.
        /// </summary>
        private List<AwardsContext> Combine(List<AwardsContext> acs1, List<AwardsContext> acs2)
        {
            Dictionary<int, AwardsInfo> newDic = new Dictionary<int, AwardsInfo>();

            foreach (var a in acs1)
            {
                if (!newDic.ContainsKey(a.itemId))
                {
                    newDic[a.itemId] = a.ToAwardInfo();
                }
                else
                {
                    newDic[a.itemId].itemCount += a.itemCount;
                }
            }
            if (acs2 != null)
            {
                foreach (var a in acs2)
                {
                    if (!newDic.ContainsKey(a.itemId))
                    {
                        newDic[a.itemId] = a.ToAwardInfo();
                    }
                    else
                    {
                        newDic[a.itemId].itemCount += a.itemCount;
                    }
                }
            }

            List<AwardsContext> list = new List<AwardsContext>();
            foreach (var i in newDic.Values)
            {
                // Description is rebuilt after summing so the text matches the merged total, as in
                // "<Name>x5".
                i.itemDesc = Singleton<ConfigData>.Instance.ItemConfig[i.itemId]["Name"] + "x" + i.itemCount;
                list.Add(i.ToAwardsContext());
            }

            return list;
        }
    }
}
