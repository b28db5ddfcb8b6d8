/*
 * Bindable state for the gem-finding entry screen: used and allowed entries in two pools, plus one
 * item context per configured entry. The constructor registers the instance as
 * ContextMgr.Instance.FindGem, and each show asks FindGemModel.GetContext to fill the counts and
 * items. An item click checks the combined counts, stores the item's id and opens the BuyPlayUI
 * page.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class FindGemContext : Context
    {
        public FindGemContext()
        {
            ContextMgr.Instance.FindGem = this;
        } 
        public override void OnShow(){
            base.OnShow();
            FindGemModel.Instance.GetContext();
        }
    
        /// <summary>
        /// FindGemModel sets the pool 1 allowance to 2; the pool 2 fields below hold 0 or 1.
        /// </summary>
        private readonly Property<int> maxCount1Property = new Property<int>();

        public int maxCount1
        {
            get { return this.maxCount1Property.Value; }
            set { this.maxCount1Property.Value = value; }
        }

        private readonly Property<int> curCount1Property = new Property<int>();

        public int curCount1
        {
            get { return this.curCount1Property.Value; }
            set { this.curCount1Property.Value = value; }
        }

        private readonly Property<int> maxCount2Property = new Property<int>();

        public int maxCount2
        {
            get { return this.maxCount2Property.Value; }
            set { this.maxCount2Property.Value = value; }
        }

        private readonly Property<int> curCount2Property = new Property<int>();

        public int curCount2
        {
            get { return this.curCount2Property.Value; }
            set { this.curCount2Property.Value = value; }
        }
        
        private readonly Collection<FindGemItemContext> itemList = new Collection<FindGemItemContext>();

        public Collection<FindGemItemContext> Items
        {
            get { return this.itemList; }
        }
    }

    /// <summary>
    /// id is the FindGem config key, stored as FindGemType when the item is chosen.
    /// </summary>
    public class FindGemItemContext : Context {

        public int id;

        private readonly Property<Sprite> BGProperty = new Property<Sprite>();
        public Sprite BG
        {
            get { return this.BGProperty.Value; }
            set { this.BGProperty.Value = value; }
        }

        private readonly Property<Sprite> ProductProperty = new Property<Sprite>();
        public Sprite Product
        {
            get { return this.ProductProperty.Value; }
            set { this.ProductProperty.Value = value; }
        }


        /// <summary>
        /// Blocks entry once the combined used count reaches the combined allowance, such as 3 of
        /// 3. Otherwise the choice is saved before the page switch.
        /// </summary>
        public void OnClickBtn(){
            int max = ContextMgr.Instance.FindGem.maxCount1 + ContextMgr.Instance.FindGem.maxCount2;
            int cur = ContextMgr.Instance.FindGem.curCount1 + ContextMgr.Instance.FindGem.curCount2;
            if(cur >= max){
                UIManager.Tip("今天进入次数已满！");
                return ;
            }
            DBMgr.Instance.SaveGameInfo("FindGemType", id.ToString());
            ContextMgr.Instance.UI.SetPage("BuyPlayUI");
        }
    }
}
