/*
 * Bindable data and click handlers for one entry on the prop opening page. Buying charges gold or
 * gems by cost type, raises the owned count stored under OpenPropCount, then asks OpenPropModel to
 * rebuild the page. The toggle button flips the entry's selected state and stores it under
 * OpenPropUISelectedState. CopyTo copies every bound field plus costType from one entry to
 * another. Entry 1 is handled apart: buying it draws a random MysteryToneUp row and pins its owned
 * count at 1.
 */
using System;
using System.Collections.Generic;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using CustomET;

namespace SolbeTro
{
    public class OpenPropItemContext : Context
    {
        /// <summary>
        /// 1 charges gold, 2 charges gems, and any other value buys for free. The same number is
        /// used as the item id when deducting and when offering a gift pack.
        /// </summary>
        public int costType;
        private readonly Property<Sprite> iconProperty = new Property<Sprite>();

        private readonly Property<Sprite> backGroundProperty = new Property<Sprite>();

        private readonly Property<Sprite> costIconProperty = new Property<Sprite>();

        private readonly Property<int> costCountProperty = new Property<int>();

        private readonly Property<bool> isSelectedProperty = new Property<bool>();

        private readonly Property<string> descProperty = new Property<string>();

        private readonly Property<int> ownCountProperty = new Property<int>();

        private readonly Property<bool> isShowToggleProperty = new Property<bool>();

        private readonly Property<int> idProperty = new Property<int>();

        public Sprite icon
        {
            get { return this.iconProperty.Value; }
            set { this.iconProperty.Value = value; }
        }

        public Sprite backGround
        {
            get { return this.backGroundProperty.Value; }
            set { this.backGroundProperty.Value = value; }
        }

        public Sprite costIcon
        {
            get { return this.costIconProperty.Value; }
            set { this.costIconProperty.Value = value; }
        }

        public int costCount
        {
            get { return this.costCountProperty.Value; }
            set { this.costCountProperty.Value = value; }
        }

        public bool isSelected
        {
            get { return this.isSelectedProperty.Value; }
            set { this.isSelectedProperty.Value = value; }
        }

        public string desc
        {
            get { return this.descProperty.Value; }
            set { this.descProperty.Value = value; }
        }

        public int ownCount
        {
            get { return this.ownCountProperty.Value; }
            set { this.ownCountProperty.Value = value; }
        }

        public bool isShowToggle
        {
            get { return this.isShowToggleProperty.Value; }
            set { this.isShowToggleProperty.Value = value; }
        }

        public int id
        {
            get { return this.idProperty.Value; }
            set { this.idProperty.Value = value; }
        }

        /// <summary>
        /// Copies by assignment, so sprites are shared, not duplicated.
        /// </summary>
        public static void CopyTo(OpenPropItemContext source, OpenPropItemContext target)
        {
            target.icon = source.icon;
            target.costIcon = source.costIcon;
            target.costCount = source.costCount;
            target.isSelected = source.isSelected;
            target.desc = source.desc;
            target.ownCount = source.ownCount;
            target.id = source.id;
            target.costType = source.costType;
            target.isShowToggle = source.isShowToggle;
            target.backGround = source.backGround;
        }

        public void ClickBuyBtn()
        {
            // When the balance is below costCount, nothing is deducted or granted. The resource
            // gift pack for this cost type is shown instead.
            if (costType == 1)
            {
                if (MonoSingletonBase<ContextMgr>.Instance.UI.Gold < costCount)
                {
                    Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(costType);
                    return;
                }
                ItemUtil.Add(costType, -costCount);
            }
            else if (costType == 2)
            {
                if (MonoSingletonBase<ContextMgr>.Instance.UI.Gem < costCount)
                {
                    Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(costType);
                    return;
                }
                ItemUtil.Add(costType, -costCount);
            }


            if (id == 1)//如果是把妹者计划
            {
                MonoSingletonBase<UIControllerMono>.Instance.OpenPropMono.ShowPs();
                //随机排列序号
                List<Dictionary<string, string>> datas = Singleton<DBMgr>.Instance.GetConfigList(DBName.MysteryToneUp.ToString());
                // The int form of Random.Range excludes its upper bound. With 4 rows the index is
                // 0 to 3, and the stored id is 1 to 4.
                int rdindex = UnityEngine.Random.Range(0, datas.Count);
                Singleton<DBMgr>.Instance.SaveGameInfo("MysteryToneUpUseId", (rdindex + 1).ToString());
                // Entry 1 is never owned more than once, so its count is set to 1 rather than
                // incremented.
                ownCount = 1;
                
				//这个是统计玩家拥有的开启道具数量，目前只有一个：把妹者计划，打算只开启一次
                if (ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetPublicInfoDict("OpenPropCount")[id]) != ownCount)
                {
                    // Reached only when the stored count differs from 1. The check before it needs
                    // an OpenPropCount entry for this id to exist already.
                    Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropCount", id, ownCount.ToString());
                }
            }
            else
            {
                // Other entries stack: each purchase adds one and saves the new total.
                ownCount++;
                //保存给数据库
                Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropCount", id, ownCount.ToString());
            }
            // This is set after any successful purchase, whichever branch ran.
            isShowToggle = true;
            //刷新界面
            Singleton<OpenPropModel>.Instance.GetContext();
        }

        public void ClickCheckIsUsingBtn()
        {
            // The flag is stored as bool.ToString text, True or False.
            isSelected = !isSelected;
            //保存给数据库
            Singleton<DBMgr>.Instance.SavePublicInfo("OpenPropUISelectedState", id, isSelected.ToString());
        }

        
    }
}
