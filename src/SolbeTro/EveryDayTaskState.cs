/*
 * Daily task states whose values 0 to 2 match AchievementState's, with NotSelected added as -1.
 */
namespace SolbeTro
{
    public enum EveryDayTaskState
    {
        NotSelected = -1,
        FinishNotGeted = 0,
        NotFinish = 1,
        FinishAndGeted = 2
    }
}
