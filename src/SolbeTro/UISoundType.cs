/*
 * UI sound types: 没声音 is 0 and 常规 is 101, so 关闭 is 102 and 挑战 is 103.
 */
namespace SolbeTro
{
    public enum UISoundType
    {
        没声音 = 0,
        常规 = 101,
        关闭,
        挑战


    }
}
