/*
 * Three achievement states with explicit values; NotFinish is 1, between FinishNotGeted at 0 and
 * FinishAndGeted at 2.
 */
namespace SolbeTro
{
    public enum AchievementState
    {
        FinishNotGeted = 0,
        NotFinish = 1,
        FinishAndGeted = 2
    }
}
