/*
 * Activity egg states from -1 to 1, with NotSelected at -1 so that 0 means CantGet.
 */
namespace SolbeTro
{
    public enum ActivityEggState
    {
        NotSelected = -1,
        CantGet = 0,
        NotGeted = 1
    }
}
