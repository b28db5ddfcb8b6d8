/*
 * Plain reward record that can be turned into a bound AwardsContext, with its icon and frame
 * sprites resolved through the item config and ImageLoad.
 */
using SolbeTro;

using System;
using UnityEngine;
using CustomET;
using Random = UnityEngine.Random;

namespace SolbeTro
{
    /// <summary>
    /// 奖品数据
    /// </summary>
    public class AwardsInfo
    {
        /// <summary>
        /// 道具Id
        /// </summary>
        public int itemId;
        /// <summary>
        /// 道具数量
        /// </summary>
        public int itemCount;
        /// <summary>
        /// 图标Id
        /// </summary>
        public int itemIconId;
        /// <summary>
        /// 描述
        /// </summary>
        public string itemDesc;
        /// <summary>
        /// 奖品框类型
        /// </summary>
        public Sprite backGround;

        /// <summary>
        /// 转换成Context
        /// </summary>
        /// <returns></returns>
        public AwardsContext ToAwardsContext() 
        {
            AwardsContext awardsContext = new AwardsContext();
            awardsContext.itemId = itemId;
            awardsContext.itemCount = itemCount;
            awardsContext.itemIconId = itemIconId;
            // The icon sprite comes from the config row of itemIconId, so the shown icon can
            // differ from the granted itemId.
            awardsContext.itemIcon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[itemIconId]["Icon"]);
            awardsContext.itemDesc = itemDesc;
            // The frame is picked by the Trait of itemId's config row: trait 3 gives the path
            // "Dress/box03". Both config lookups need their ids to exist in ItemConfig.
            int trait = Singleton<ConfigData>.Instance.ItemConfig[itemId]["Trait"].ToInt();
            awardsContext.backGround = ImageLoad.Instance.NewSprite("Dress/box0" + trait);
            return awardsContext;
        }
    }
}
