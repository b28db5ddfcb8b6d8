/*
 * Runs the power shop panel. Show reads the stored half-price counter, sets isBanJia when it is
 * above zero and displays the count. It then rebuilds one PowerShopItem row per "PowerShop" config
 * entry. Each row reads isBanJia during Init, so the flag must be set before InitShopItems runs.
 */
using CustomET;
using SolbeTro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerShopMono : UIBoxMono
{
    public bool isBanJia;
    public Transform itemContent;
    public Text leftCount;
    public override void Show(object o = null)
    {
        base.Show(null);

        int left = Singleton<DBMgr>.Instance.GetGameInfo("PowerShopBanJiaLeftCount").ToInt();

        if (left > 0)
        {
            isBanJia = true;
        }
        else
        {
            isBanJia = false;
        }

        leftCount.text = left.ToString();

        InitShopItems();
    }

    public void InitShopItems()
    {
        // Old rows are removed first so that repeated Show calls, such as after each purchase, do
        // not stack duplicates.
        itemContent.gameObject.RemoveAllChildren();
        GameObject perfab_Item = Resources.Load("Prefabs/PowerShopItem") as GameObject;

        List<Dictionary<string, string>> dicList = Singleton<DBMgr>.Instance.GetConfigList("PowerShop");
        foreach (var dic in dicList)
        {
            GameObject itemGO = Instantiate(perfab_Item);
            itemGO.GetComponent<PowerShopItem>().Init(dic,isBanJia);
            itemGO.transform.SetParent(itemContent);
            RectTransform rt = itemGO.GetComponent<RectTransform>();
            // The scale is reset after reparenting so each row keeps unit size under the content
            // transform.
            rt.localScale = Vector3.one;
        }
    }

    public void ClickCloseBtn()
    {
        this.gameObject.SetActive(false);
    }
}
