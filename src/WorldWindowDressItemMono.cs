/*
 * One cell in the outfit picker. Init fills it from a saved outfit row, or shows an empty box when
 * given null. Click places the outfit into the world window slot being edited and frees the outfit
 * that was there before.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CustomET;
using SolbeTro;

public class WorldWindowDressItemMono : MonoBehaviour
{
    public Image bgImage;
    public Image icon;
    public int dressId;
    public int itemId;

    public void Init(Dictionary<string, string> dict)
    {
        var RoleDress = DBMgr.Instance.GetConfigDic("RoleDress");
        if (dict != null)
        {
            var ItemConfig = ConfigData.Instance.ItemConfig;
            dressId = dict["Id"].ToInt();
            itemId = RoleDress[dressId]["ItemId"].ToInt();
            int trait = ItemConfig[itemId]["Trait"].ToInt();
            // The background depends on the item's Trait: trait 3 loads Dress/box03.
            bgImage.sprite = ImageLoad.Instance.NewSprite("Dress/box0" + trait);
            icon.sprite = ImageLoad.Instance.NewSprite(ItemConfig[itemId]["Icon"]);
            icon.gameObject.SetActive(true);
        }
        else
        {
            bgImage.sprite = ImageLoad.Instance.NewSprite("Dress/box00");
            icon.gameObject.SetActive(false);
            itemId = 0;
            dressId = 0;
        }
    }

    public void Click()
    {
        if (dressId == 0)
        {
            Close();
            return;
        }

        if (UIControllerMono.Instance.WorldWindowDressMono.worldWindowDressId != 0)
        {
            // Writes 0 for the outfit currently in the slot, which frees it and lets the picker
            // list it again.
            DBMgr.Instance.SaveValue("DressList", "WorldWindowIdAndIndex", UIControllerMono.Instance.WorldWindowDressMono.worldWindowDressId, 0.ToString());
        }
        // The placement is stored as window id times 10 plus slot index, so window 7, slot 2 saves
        // 72. Slot indexes must therefore stay below 10.
        DBMgr.Instance.SaveValue("DressList", "WorldWindowIdAndIndex", dressId, (UIControllerMono.Instance.WorldWindowMono.worldWindowId * 10 + UIControllerMono.Instance.WorldWindowDressMono.windowDressIndex).ToString());
        UIControllerMono.Instance.WorldWindowMono.RefreshData();

        Close();
    }

    public void Close()
    {
        UIControllerMono.Instance.WorldWindowDressMono.Hide();
    }
}
