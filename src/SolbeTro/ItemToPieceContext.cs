/*
 * Converts an item into piece items and shows the result. Update reads the item's Name, Type and
 * Trait, then takes the per-step piece amount from DressLevelUp at key Trait*100+1. A top-level
 * item grants the type-mapped piece item, times ItemToXPiece(Trait), with IsPiece false. Any other
 * item grants its own piece item, 100000+itemId, with IsPiece true. The grant happens inside
 * Update, so each call adds to the inventory again. NamePiece and Icon describe the granted item,
 * and ToGo opens the dress page for type 12.
 */
using CustomET;
using Slash.Unity.DataBind.Core.Data;
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    public class ItemToPieceContext : Context
    {
        private readonly Property<string> nameProperty = new Property<string>();
        private readonly Property<string> NamePieceProperty = new Property<string>();
        private readonly Property<int> CountProperty = new Property<int>();
        private readonly Property<Sprite> IconProperty = new Property<Sprite>();
        private readonly Property<bool> IsPieceProperty = new Property<bool>();
        /// <summary>
        /// Only type 12 has an entry here; the top-level branch indexes this map by the item's
        /// type.
        /// </summary>
        Dictionary<int, int> Type2PieceDic=new Dictionary<int, int> { 
            { 12, 110000 }
        };
        int type = 0;
        int trait = 0;
        int toItemId = 0;//转换的物品类型
        public override void Update(object obj, System.Action act)
        {
            int itemId = obj.ToString().ToInt();
            Name = Singleton<ConfigData>.Instance.ItemConfig[itemId]["Name"];
            type = Singleton<ConfigData>.Instance.ItemConfig[itemId]["Type"].ToInt();
            trait = Singleton<ConfigData>.Instance.ItemConfig[itemId]["Trait"].ToInt();
            // A Trait of 3 reads DressLevelUp key 301.
            int perNeedItemCount = Singleton<ConfigData>.Instance.DressLevelUp[trait * 100 + 1]["PayPiece"].ToInt();
            if (Singleton<DressModel>.Instance.IsTopLevel(itemId))
            {
                //给土豪碎片
                toItemId = Type2PieceDic[type];//土豪碎片
                // ItemToXPiece gives the multiplier: for example, 20 pieces per step times 3 gives
                // Count 60.
                int temp = Singleton<DressModel>.Instance.ItemToXPiece(trait);
                Count = perNeedItemCount * temp;
                IsPiece = false;
            }
            else
            {
                // Item 2005 maps to piece item 102005, granted in the per-step amount.
                toItemId = 100000 + itemId;
                Count = perNeedItemCount;
                IsPiece = true;
            }
            // The granted amount equals the displayed Count, because Count is set in both branches
            // before this call.
            ItemUtil.Add(toItemId, Count);
            NamePiece = Singleton<ConfigData>.Instance.ItemConfig[toItemId]["Name"];
            Icon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[toItemId]["Icon"]);
        }
        public string Name
        {
            get
            {
                return this.nameProperty.Value;
            }
            set
            {
                this.nameProperty.Value = value;
            }
        }
        public string NamePiece
        {
            get
            {
                return this.NamePieceProperty.Value;
            }
            set
            {
                this.NamePieceProperty.Value = value;
            }
        }
        public int Count
        {
            get
            {
                return this.CountProperty.Value;
            }
            set
            {
                this.CountProperty.Value = value;
            }
        }
        public Sprite Icon
        {
            get
            {
                return this.IconProperty.Value;
            }
            set
            {
                this.IconProperty.Value = value;
            }
        }
        public bool IsPiece
        {
            get
            {
                return this.IsPieceProperty.Value;
            }
            set
            {
                this.IsPieceProperty.Value = value;
            }
        }
        public void ToGo()
        {
            if (type == 12)
            {
                MonoSingletonBase<UIManager>.Instance.SetPage("DressUI");
            }
        }
    }
}
