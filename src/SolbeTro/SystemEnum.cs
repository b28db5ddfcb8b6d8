/*
 * Indexes of the small windows in WinManager.Winss that are opened by name. Index 0 is the tip
 * (UIManager.Tip) and 5 the list of items won (DiceModel), both opened by number.
 */
namespace SolbeTro
{
    public static class SystemEnum
    {
        /// <summary>
        /// Pay with items: ItemCostContext, given {itemId, count} and the action to run on OK.
        /// </summary>
        public const int type_ItemUse_Pay = 1;
        /// <summary>
        /// A dress got for the first time: ItemTipContext, given its item id.
        /// </summary>
        public const int type_NewDress = 2;
        /// <summary>
        /// A dress got again, turned into pieces: ItemToPieceContext, given its item id.
        /// </summary>
        public const int type_DressRepeat = 3;
    }
}
