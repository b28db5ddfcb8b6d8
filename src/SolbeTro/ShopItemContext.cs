/*
 * Bound view data for one gift pack tile in the shop. Each Property setter updates whatever UI is
 * bound to it. ShopModel fills the fields, and the buy button calls ClickBuyBtn.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    public class ShopItemContext : Context
	{
		/// <summary>
		/// These are plain fields, not bound properties. giftPackId is the pack's config Id, and
		/// displayIndex is only the sort key ShopModel uses.
		/// </summary>
		public int giftPackId;
		public int displayIndex;

		private readonly Property<string> titleProperty = new Property<string>();
		public string title
		{
			get { return this.titleProperty.Value; }
			set { this.titleProperty.Value = value; }
		}

		private readonly Property<Sprite> iconProperty = new Property<Sprite>();

		public Sprite icon
		{
            get { return this.iconProperty.Value; }
            set { this.iconProperty.Value = value; }
		}

		private readonly Property<string> descProperty = new Property<string>();

		public string desc
		{
			get { return this.descProperty.Value; }
			set { this.descProperty.Value = value; }
		}

		private readonly Property<bool> isBoughtProperty = new Property<bool>();

		public bool isBought
		{
			get { return this.isBoughtProperty.Value; }
            set { this.isBoughtProperty.Value = value; }
		}

        public void ClickBuyBtn()
        {
            Debug.LogWarning("giftPackId:" + giftPackId);
            // A bought pack ignores the click; any other pack opens its purchase through
            // PayControl.
            if (isBought) 
            {
              return;   
            }
            Singleton<PayControl>.Instance.ShowGiftPackMall(giftPackId);   
        }

        public void ToGo()
        { 
             
        }
    }
}
