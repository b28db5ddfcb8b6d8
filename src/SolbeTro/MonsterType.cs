/*
 * Monster types, implicitly numbered from 0 for XiongmaoJJ through 2 for HeiXiong.
 */
namespace SolbeTro
{
    public enum MonsterType
    {
        XiongmaoJJ,
        BeijiXiong,
        HeiXiong
    }
}
