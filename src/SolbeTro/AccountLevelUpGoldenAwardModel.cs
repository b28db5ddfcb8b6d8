/*
 * Builds the gold popup context from the current level's AccountLevel row. The first entry of its
 * Awards1 becomes the award, and the first entry of the next level's Awards1 becomes the preview
 * text. At the last configured level the preview is empty.
 */
namespace SolbeTro
{
    public class AccountLevelUpGoldenAwardModel : Singleton<AccountLevelUpGoldenAwardModel>
    {
        public AccountLevelUpGoldenAwardContext GetContext()
        {
            AccountLevelUpGoldenAwardContext context = new AccountLevelUpGoldenAwardContext();

            //获得等级表。
            var levelConfigs = DBMgr.Instance.GetConfigDic("AccountLevel");

            //根据等级获得奖励。
            AwardsContext[] tmpAward1 = GiftPackModel.GetAwardsContexts(levelConfigs[ContextMgr.Instance.UI.Level]["Awards1"]);
            // Writes through ContextMgr instead of the local variable. Both refer to the same
            // object, because the constructor above has just registered it.
            ContextMgr.Instance.AccountLevelUpGoldenAward.award = (tmpAward1 == null || tmpAward1.Length < 1) ? null : tmpAward1[0];

            //获得下一个奖励描述。
            if (!levelConfigs.ContainsKey(ContextMgr.Instance.UI.Level + 1))
            {
                context.nextAwardDesc = string.Empty;
                return context;
            }

            AwardsContext[] tmpAward2 = GiftPackModel.GetAwardsContexts(levelConfigs[ContextMgr.Instance.UI.Level + 1]["Awards1"]);
            AwardsContext nextItemAward = (tmpAward2 == null || tmpAward2.Length < 1) ? null : tmpAward2[0];

            // Builds the next popup's context inside the Show call, which also registers that
            // context on ContextMgr.
            context.nextAwardDesc = nextItemAward == null ? string.Empty : "下级可获得" + nextItemAward.itemDesc;

            return context;
        }
    }
}
