/*
 * Item tip popup. Update parses obj's string form as an item id, keeps its config Type and shows
 * the name and icon. ToGo opens the dress page for type 12 or the partner page for type 13, then
 * closes the popup for any type.
 */
using CustomET;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class ItemTipContext:Context
    {
        int type;
        private readonly Property<string> nameProperty = new Property<string>();
        private readonly Property<Sprite> IconProperty = new Property<Sprite>();
        public override void Update(object obj)
        {
            // Going through ToString lets obj be either an int or a numeric string; anything else
            // fails in ToInt.
            int itemId = obj.ToString().ToInt();
            type = Singleton<ConfigData>.Instance.ItemConfig[itemId]["Type"].ToInt();
            Name = Singleton<ConfigData>.Instance.ItemConfig[itemId]["Name"];
            Icon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[itemId]["Icon"]);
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
                return this.IconProperty.Value;
            }
            set
            {
                this.IconProperty.Value = value;
            }
        }
        public void ToGo()
        {
            if (type == 12)
            {
                MonoSingletonBase<UIManager>.Instance.SetPage("DressUI");
            }
            else if (type == 13)
            {
                MonoSingletonBase<UIManager>.Instance.SetPage("PartnerUI");
            }
            // This runs for every type, so types other than 12 and 13 just close the popup.
            MonoSingletonBase<PopWinManager>.Instance.ClosePopup();
        }
    }
}
