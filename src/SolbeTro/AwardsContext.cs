/*
 * Holds one reward item for data-bound UI. The icon sprite, frame sprite and description are bound
 * Properties that notify views when set, while item id, count and icon id are plain fields.
 * ToAwardInfo copies the ids, count and description into an AwardsInfo, and
 * AwardsInfo.ToAwardsContext builds the reverse, loading the sprites from config.
 */
using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 奖品数据
    /// </summary>
    public class AwardsContext : Context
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
        /// 显示道具Id
        /// </summary>
        public int itemIconId;

        #region Data Class
        /// <summary>
        /// 道具图片属性
        /// </summary>
        private readonly Property<Sprite> itemIconProperty = new Property<Sprite>();
        /// <summary>
        /// 奖品框图片
        /// </summary>
        private readonly Property<Sprite> backGroundProperty = new Property<Sprite>();
        /// <summary>
        /// 道具文字属性
        /// </summary>
        private readonly Property<string> itemDescProperty = new Property<string>();
       
        /// <summary>
        /// 道具图片属性
        /// </summary>
        public Sprite itemIcon
        {
            // Reads and writes go through the backing Property's Value, so assigning here is what
            // notifies bound views.
            get { return itemIconProperty.Value; }
            set { itemIconProperty.Value = value; }
        }
        /// <summary>
        /// 奖品底框图片
        /// </summary>
        public Sprite backGround
        {
            get { return backGroundProperty.Value; }
            set { backGroundProperty.Value = value; }
        }
        /// <summary>
        /// 道具文字描述
        /// </summary>
        public string itemDesc
        {
            get { return itemDescProperty.Value; }
            set { itemDescProperty.Value = value; }
        }
        #endregion

        /// <summary>
        /// 转换成奖品信息
        /// </summary>
        /// <returns></returns>
        public AwardsInfo ToAwardInfo() 
        {
            // Only the three ids and the description are copied; the sprites stay on this context.
            AwardsInfo award = new AwardsInfo()
            {
                itemId = itemId,
                itemCount = itemCount,
                itemIconId = itemIconId,
                itemDesc = itemDesc
            };
            return award;
        }
    }
}
