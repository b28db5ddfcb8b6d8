/*
 * Builds the power popup context the same way as the gold one but from the Awards2 column. It
 * takes the current level's first Awards2 entry as the award and the next level's as preview text,
 * with an empty preview at the last configured level.
 */
namespace SolbeTro
{
    public class AccountLevelUpPowerAwardModel : Singleton<AccountLevelUpPowerAwardModel>
    {
        public AccountLevelUpPowerAwardContext GetContext()
        {
            AccountLevelUpPowerAwardContext context = new AccountLevelUpPowerAwardContext();

            //获得等级表。
            var levelConfigs = DBMgr.Instance.GetConfigDic("AccountLevel");

            AwardsContext[] tmpAward1 = GiftPackModel.GetAwardsContexts(levelConfigs[ContextMgr.Instance.UI.Level]["Awards2"]);
            // The award is the first entry, or null when the column yields none.
            context.award = (tmpAward1 == null || tmpAward1.Length < 1) ? null : tmpAward1[0];

            // No row for the next level means the maximum level, so the preview is left empty.
            if (!levelConfigs.ContainsKey(ContextMgr.Instance.UI.Level + 1))
            {
                context.nextAwardDesc = string.Empty;
                return context;
            }

            AwardsContext[] tmpAward2 = GiftPackModel.GetAwardsContexts(levelConfigs[ContextMgr.Instance.UI.Level + 1]["Awards2"]);
            AwardsContext nextItemAward = (tmpAward2 == null || tmpAward2.Length < 1) ? null : tmpAward2[0];

            // When the next level's Awards2 yields no award, the preview is left empty.
            context.nextAwardDesc = nextItemAward == null ? string.Empty : "下级可获得" + nextItemAward.itemDesc;

            return context;
        }
    }
}
