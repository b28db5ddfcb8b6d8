/*
 * Fight types: common is 1, overLess is 2, and findGem takes 3 implicitly.
 */
namespace SolbeTro
{
    public enum FightType
    {
        common = 1,
        overLess = 2,
        findGem,
    }
}
