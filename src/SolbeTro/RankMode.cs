/*
 * Rank modes: None is 0 and Spiral is 1.
 */
namespace SolbeTro
{
    public enum RankMode
    {
        None,
        Spiral
    }
}
