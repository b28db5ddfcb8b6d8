/*
 * Data-bound view model for one item. The constructor looks up the id in ConfigData.ItemConfig and
 * sets a quality-coloured name, the icon and a "Dress/box0"+Trait background. Count is left at 0
 * for the caller to set, as ItemListContext does. Each public property wraps a Property<T>, so
 * setting it updates any bound view.
 */
using Slash.Unity.DataBind.Core.Data;
using System.Collections.Generic;
using UnityEngine;
using CustomET;
namespace SolbeTro
{
    public class ItemContext : Context
    {
        public int ItemId=0;
        private readonly Property<string> nameProperty = new Property<string>();
        private readonly Property<Sprite> iconProperty = new Property<Sprite>();
        private readonly Property<Sprite> bgProperty = new Property<Sprite>();
        private readonly Property<int> CountProperty = new Property<int>();
        public ItemContext(int itemId)
        {
            // An id absent from ItemConfig throws here, before any property is set.
            Dictionary<string, string> dic = Singleton<ConfigData>.Instance.ItemConfig[itemId];
            ItemId = itemId;
            Name   = TextQuality.SetTextColor(dic["Name"],(QualityType)dic["Trait"].ToInt());
            Icon = ImageLoad.Instance.NewSprite(dic["Icon"]);
            // Trait is parsed to an int before concatenation, so a Trait of "03" still yields
            // "Dress/box03".
            Bg   = ImageLoad.Instance.NewSprite("Dress/box0" + dic["Trait"].ToInt());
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
        public Sprite Icon
        {
            get
            {
                return this.iconProperty.Value;
            }
            set
            {
                this.iconProperty.Value = value;
            }
        }
        public Sprite Bg
        {
            get
            {
                return this.bgProperty.Value;
            }
            set
            {
                this.bgProperty.Value = value;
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
    }
}
