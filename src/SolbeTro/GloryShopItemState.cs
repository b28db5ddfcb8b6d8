/*
 * Glory shop item states; Bought follows NotBought and so has the value 1.
 */
using UnityEngine;

namespace SolbeTro
{
    public enum GloryShopItemState
    {
        NotSelected = -1,
        NotBought = 0,
        Bought
    }
}
