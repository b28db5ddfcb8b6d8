/*
 * Outfit picker box for one world window slot. Show unpacks which slot is being edited. GetData
 * collects the owned outfits not placed in any window and orders them. InitItems rebuilds one cell
 * per entry, empty cells included. The cells read worldWindowId, windowDressIndex and
 * worldWindowDressId back from this object when they are clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CustomET;
using SolbeTro;

public class WorldWindowDressMono : SolbeTro.UIBoxMono
{
    public RectTransform itemContent;

    //中途页面传来的信息
    public int worldWindowId;
    public int windowDressIndex;
    public int worldWindowDressId; //如果为0，表示该窗口当前没有穿衣服，如果不为0，表示更换操作

    //可选择的衣服
    private List<Dictionary<string, string>> selectable = new List<Dictionary<string, string>>();

    public override void Show(object o = null)
	{
        base.Show(o);
        // Expects an ArrayList of three boxed ints in this order: window id, slot index, current
        // outfit id. Anything else fails the casts.
        var args = (ArrayList)o;
        worldWindowId = (int)args[0];
        windowDressIndex = (int)args[1];
        worldWindowDressId = (int)args[2];
        GetData();
        InitItems();
	}

    void GetData()
    {
        Dictionary<int, Dictionary<string, string>> dicDressList = Singleton<DBMgr>.Instance.GetUserDic("DressList");
        selectable.Clear();
        foreach (var item in dicDressList.Values)
        {
            int level = item["Level"].ToInt();
            int worldWindowIdAndIndex = item["WorldWindowIdAndIndex"].ToInt();
            // A Level above 0 marks an owned outfit, and WorldWindowIdAndIndex 0 marks one not
            // placed in any window.
            if(level>0 && worldWindowIdAndIndex == 0)
            {
                selectable.Add(item);
            }
        }
        var ItemConfig = ConfigData.Instance.ItemConfig;


        var RoleDress = DBMgr.Instance.GetConfigDic("RoleDress");
        // Sorts by Trait descending, then Level descending. The comparer returns -1 when the first
        // row ranks higher, so that row comes first.
        selectable.Sort((o1, o2) =>
        {
            int id1 = o1["Id"].ToInt();
            int itemId1 = RoleDress[id1]["ItemId"].ToInt();
            int trait1 = ItemConfig[itemId1]["Trait"].ToInt();
            int level1 = o1["Level"].ToInt();
            int id2 = o2["Id"].ToInt();
            int itemId2 = RoleDress[id2]["ItemId"].ToInt();
            int trait2 = ItemConfig[itemId2]["Trait"].ToInt();
            int level2 = o2["Level"].ToInt();
            if (trait2 < trait1)
            {
                return -1;
            }
            else if (trait2 > trait1)
            {
                return 1;
            }
            else
            {
                if (level2 < level1)
                {
                    return -1;
                }
                else if (level2 > level1)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        });

        // Pads with null until there are 15 entries, and these become empty cells. Four outfits
        // get 11 nulls; twenty get none.
        for (int i = 15, len = selectable.Count; len < i; ++len)
        {
            selectable.Add(null);
        }
    }

    void InitItems()
    {
        itemContent.gameObject.RemoveAllChildren();

        GameObject itemPrefab = Resources.Load("Prefabs/WorldWindowDressItem") as GameObject;
        foreach (var item in selectable)
        {
            GameObject temp = Instantiate(itemPrefab);
            WorldWindowDressItemMono mono = temp.GetComponent<WorldWindowDressItemMono>();
            mono.Init(item);

            temp.transform.SetParent(itemContent);
            // SetParent keeps the world position by default, so z and scale are reset to keep the
            // cell flat and unscaled inside the content.
            temp.transform.localPosition = new Vector3(temp.transform.localPosition.x,temp.transform.localPosition.y,0);
            RectTransform rectTransform = temp.GetComponent<RectTransform>();
            rectTransform.localScale = Vector3.one;
        }

    }
}
