/*
 * Quality types from Type_Null at 0 through Type_Orange at 5.
 */
namespace SolbeTro
{
    public enum QualityType
    {
        Type_Null,
        Type_Green,
        Type_Blue,
        Type_Purple,
        Type_Golden,
        Type_Orange
    }
}
