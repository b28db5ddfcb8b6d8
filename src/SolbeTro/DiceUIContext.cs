/*
 * Bindable context exposing a name, a child LevelItemContext and a list of them for data binding,
 * plus two actions that switch UIManager to the partner or dress dice page. Unlike the other dice
 * contexts, it does not register itself on ContextMgr, so nothing else reaches it through that
 * manager.
 */
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    public class DiceUIContext : Context
    {
        private readonly Property<string> nameProperty = new Property<string>();
        private readonly Property<LevelItemContext> childProperty = new Property<LevelItemContext>();
        private readonly Collection<LevelItemContext> itemList = new Collection<LevelItemContext>();

        public DiceUIContext()
        {
        }

        public string Name
        {
            get { return nameProperty.Value; }
            set { nameProperty.Value = value; }
        }

        public LevelItemContext Child
        {
            get { return childProperty.Value; }
            set { childProperty.Value = value; }
        }

        public Collection<LevelItemContext> ItemList
        {
            get { return itemList; }
        }

        public void ToPartner()
        {
            MonoSingletonBase<UIManager>.Instance.SetPage("PartnerDiceUI");
        }

        public void ToDress()
        {
            MonoSingletonBase<UIManager>.Instance.SetPage("DressDiceUI");
        }
    }
}
