/*
 * Kill types, implicitly numbered: None is 0, Normal 1 and Prefect 2.
 */
namespace SolbeTro
{
    public enum KillType
    {
        None,
        Normal,
        Prefect
    }
}
