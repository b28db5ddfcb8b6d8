/*
 * Shows one row of the power shop and handles buying it. Init parses an "id|count" item and cost
 * from a "PowerShop" config row, then fills the icon, the quality background and the coloured
 * name. It shows either the full-price panel or the half-price panel, with matching cost text.
 * ClickBuyBtn relies on itemId, itemCount, costTypeId and costCount set by Init, so Init must run
 * first. A purchase checks the balance, deducts the cost, grants the item, logs an event, lowers
 * the half-price counter if used, shows the awards and rebuilds the whole shop.
 */
using CustomET;
using SolbeTro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerShopItem : MonoBehaviour
{
    public Transform banjiaTF;
    public Transform quanjiaTF;
    public Text shopItemDesc;
    public Image shopItemIcon;
    public Image shopItemBG;
    int itemId;
    int itemCount;
    int costTypeId;
    int costCount;

    Dictionary<string, string> dict;
    Dictionary<int, Dictionary<string, string>> Item;

    public Image yuanjia_costTypeIcon;
    public Text yuanjia_costCount;
    public Image banjia_yuanjia_costTypeIcon;
    public Text banjia_yuanjia_costCount;
    public Image banjia_banjia_costTypeIcon;
    public Text banjia_banjia_costCount;

    public bool isBanJia;

    string desc;

    public void Init(Dictionary<string, string> dict, bool isBanJia)
    {
        this.dict = dict;

        this.isBanJia = isBanJia;

        Item = Singleton<DBMgr>.Instance.GetConfigDic("Item");

        // Panel visibility follows the shop's flag, while the price math below follows the
        // isBanJia argument; PowerShopMono passes the same value to both.
        if (MonoSingletonBase<UIControllerMono>.Instance.PowerShopMono.isBanJia)
        {
            banjiaTF.gameObject.SetActive(true);
            quanjiaTF.gameObject.SetActive(false);
        }
        else
        {
            banjiaTF.gameObject.SetActive(false);
            quanjiaTF.gameObject.SetActive(true);
        }


        // Both entries are "id|count" strings, so "1001|2" gives itemId 1001 and itemCount 2; a
        // missing key or a missing '|' part throws.
        string strItem = dict["item"];
        string strCost = dict["yuanjia"];

        itemId = strItem.Split(new char[] { '|' })[0].ToInt();
        itemCount = strItem.Split(new char[] { '|' })[1].ToInt();

        costTypeId = strCost.Split(new char[] { '|' })[0].ToInt();
        shopItemIcon.sprite = ImageLoad.Instance.NewSprite(Item[itemId]["Icon"]);

        int quality = Item[itemId]["Trait"].ToInt();

        // The background path is built from the item's Trait, so Trait 3 loads "Dress/box03".
        shopItemBG.sprite = ImageLoad.Instance.NewSprite("Dress/box0" + quality);

        desc = Item[itemId]["Name"] + "x" + itemCount;

        // The name colour comes from ConfigData.ItemConfig's Trait, not from the DBMgr "Item"
        // table used above.
        shopItemDesc.text = TextQuality.SetTextColor(desc, (QualityType)Singleton<ConfigData>.Instance.ItemConfig[itemId]["Trait"].ToInt());


        if (!isBanJia)
        {
            DealWithYuanJia();
        }
        else
        {
            DealWithBanJia();
        }
    }

    void DealWithYuanJia()
    {
        string strCost = dict["yuanjia"];
        costCount = strCost.Split(new char[] { '|' })[1].ToInt();
        yuanjia_costTypeIcon.sprite = ImageLoad.Instance.NewSprite(Item[costTypeId]["Icon"]);
        yuanjia_costCount.text =  costCount.ToString();
    }

    void DealWithBanJia()
    {
        string strCost = dict["yuanjia"];
        int originalCost = strCost.Split(new char[] { '|' })[1].ToInt();
        // Integer division truncates odd prices, so an original cost of 15 becomes 7.
        costCount = originalCost/2;
        banjia_yuanjia_costTypeIcon.sprite = ImageLoad.Instance.NewSprite(Item[costTypeId]["Icon"]);
        banjia_yuanjia_costCount.text = originalCost.ToString();
        banjia_banjia_costTypeIcon.sprite = ImageLoad.Instance.NewSprite(Item[costTypeId]["Icon"]);
        banjia_banjia_costCount.text = (costCount).ToString();
    }

    public void ClickBuyBtn()
    {
        int leftCountOfCoin = ItemUtil.Get(costTypeId);
        // When the balance is short, a resource pack for that cost type opens and nothing is
        // deducted or granted.
        if (leftCountOfCoin < costCount)
        {
            Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(costTypeId, null, null);
            return;
        }
        ItemUtil.Add(costTypeId, -costCount);

        ItemUtil.Add(itemId, itemCount);

        // A count of exactly 1 logs the first event; any other count logs the second.
        InfoCollectEvent.EventName eventName = itemCount == 1 ? InfoCollectEvent.EventName.PowerShopBuyEnterprisePower1 : InfoCollectEvent.EventName.PowerShopBuyEnterprisePower2;

        InfoCollectEvent.NormalCountEvent(eventName, Singleton<SelectLevelModel>.Instance.GetAbsCurMaxLevel());

        if (isBanJia)
        {
            // The stored half-price counter drops by one only when this row was built at half
            // price.
            int left = Singleton<DBMgr>.Instance.GetGameInfo("PowerShopBanJiaLeftCount").ToInt();
            Singleton<DBMgr>.Instance.SaveGameInfo("PowerShopBanJiaLeftCount", (left-1).ToString());
        }

        List<int> items = new List<int>();
        List<int> itemsCount = new List<int>();
        items.Add(itemId);
        itemsCount.Add(itemCount);

        AwardsMono awardsMono = MonoSingletonBase<UIControllerMono>.Instance.AwardsMono;
        awardsMono.Show(items, itemsCount, true, true);

        // Re-showing re-reads the counter and rebuilds every row, so prices switch to full once
        // the counter reaches 0.
        MonoSingletonBase<UIControllerMono>.Instance.PowerShopMono.Show(null);
    }
}
