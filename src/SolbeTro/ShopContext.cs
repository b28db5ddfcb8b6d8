/*
 * The shop page's Data Bind context, kept in ContextMgr.Shop. It holds the tab on show and the
 * gift pack tiles of that tab; ShopModel refills the tiles in place, and a tab button (through
 * ShopUIMono) calls ClickTab.
 */
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    public class ShopContext : Context
    {
        private readonly Collection<ShopItemContext> shopItemList = new Collection<ShopItemContext>();
        private readonly Property<int> tabIndexProperty = new Property<int>();

        public ShopContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.Shop = this;
        }

        public Collection<ShopItemContext> shopItems
        {
            get { return this.shopItemList; }
        }

        //当前页签，与礼包表的ShopTabIndex对应
        public int tabIndex
        {
            get { return this.tabIndexProperty.Value; }
            set { this.tabIndexProperty.Value = value; }
        }

        public void ClickTab(int index)
        {
            this.tabIndex = index;
            Singleton<ShopModel>.Instance.GetContext(index.ToString());
        }
    }
}
