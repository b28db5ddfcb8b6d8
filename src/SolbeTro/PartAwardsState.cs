/*
 * Part award states implicitly numbered 0 to 2; unlike AchievementState, NotFinish here is 0.
 */
namespace SolbeTro
{
    public enum PartAwardsState
    {
        NotFinish,         //任务未完成
        FinishNotGet,      //任务完成，但奖励没拿
        FinishAndGeted     //任务完成，奖励拿了。
    }
}
