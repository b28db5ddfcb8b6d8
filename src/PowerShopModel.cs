/*
 * Resets the stored half-price purchase counter to five whenever refreshed.
 */
using CustomET;
using SolbeTro;
using UnityEngine;

public class PowerShopModel : Singleton<PowerShopModel>
{
    public void Refresh()
    {
        Singleton<DBMgr>.Instance.SaveGameInfo("PowerShopBanJiaLeftCount", 5.ToString());
    }
}
