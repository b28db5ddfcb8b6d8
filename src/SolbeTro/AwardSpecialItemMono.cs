/*
 * Fills one special award row with an item's quality-coloured name and count, plus its icon.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomET;
using System.Collections.Generic;

namespace SolbeTro
{
    public class AwardSpecialItemMono : MonoBehaviour
    {
        public Text txtDesc;
        public Image image;
        public void Init(int itemId, int itemCount)
        {
            //从数据库表的 Item表中查找对应的配置

            Dictionary<int, Dictionary<string, string>> config = Singleton<DBMgr>.Instance.GetConfigDic(DBName.Item.ToString());
            // Name and icon come from the Item table, but the colour comes from the Trait column
            // of ConfigData.ItemConfig, so the item id must exist in both.
            string name = config[itemId][DBName.Name.ToString()];

            // For example, an item named Gem with count 5 shows as Gemx5.
            string desc = name + "x" + itemCount;
            txtDesc.text = TextQuality.SetTextColor(desc, (QualityType)ExtensionTool.ToInt(Singleton<ConfigData>.Instance.ItemConfig[itemId][DBName.Trait.ToString()]));
            image.sprite = ImageLoad.Instance.NewSprite(config[itemId][DBName.Icon.ToString()]);

        }
    }
}
