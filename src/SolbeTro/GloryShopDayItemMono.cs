/*
 * Re-enables this day-item's Animator when called at the end of a refresh.
 */
using CustomET;
using SolbeTro;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class GloryShopDayItemMono : UIBoxMono
    {
        public void RefreshComplete()
        {
            GetComponent<Animator>().enabled = true;
        }
    }

}
