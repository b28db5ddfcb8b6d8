/*
 * Item ids that the code names, as in the Item config table.
 */
namespace SolbeTro
{
    public static class Item
    {
        public const int Gold = 1;
    }
}
