/*
 * Bindable context that registers itself on ContextMgr when constructed. DiceModel fills its list
 * with rows whose Type is neither 1 nor 2, and sets Egg to the owned count of item 1130000.
 */
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    public class DicePartnerUIContext : Context
    {
        private readonly Property<int> EggProperty = new Property<int>();
        private readonly Collection<DiceItemContext> itemList = new Collection<DiceItemContext>();

        public DicePartnerUIContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.DicePartner = this;
        }

        public int Egg
        {
            get { return EggProperty.Value; }
            set { EggProperty.Value = value; }
        }

        public Collection<DiceItemContext> ItemList
        {
            get { return itemList; }
        }

        public void ToGo()
        {
        }
    }
}
