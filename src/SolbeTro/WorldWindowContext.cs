/*
 * Data-bind context for the world window screen. It holds the list of window entries and the
 * selected entry, and registers itself with ContextMgr when constructed. Every assignment of the
 * selection redraws the panel.
 */
namespace SolbeTro
{
    using Slash.Unity.DataBind.Core.Data;

    public class WorldWindowContext : Context
    {
        #region Fields
        
        private readonly Collection<WorldWindowItemContext> ItemList = new Collection<WorldWindowItemContext>();


        private readonly Property<WorldWindowItemContext> curSelectedWorldWindowItemProperty = new Property<WorldWindowItemContext>();

        #endregion

        #region Constructors and Destructors

        public WorldWindowContext()
        {
            ContextMgr.Instance.WorldWindow = this;
        }

        public override void OnShow()
        {
            Singleton<WorldWindowModel>.Instance.GetContext();
            // Items must contain at least one entry here. The setter also calls the panel's
            // OnShow.
            curSelectedWorldWindowItem = Items[0];
            UIControllerMono.Instance.WorldWindowMono.OnShow();
        }
        #endregion

        

        #region Public Properties
        public Collection<WorldWindowItemContext> Items
        {
            get
            {
                return this.ItemList;
            }
        }


        public WorldWindowItemContext curSelectedWorldWindowItem
        {
            get
            {
                return this.curSelectedWorldWindowItemProperty.Value;
            }

            set
            {
                this.curSelectedWorldWindowItemProperty.Value = value;
                // Every assignment redraws the panel, even when the same entry is assigned again.
                UIControllerMono.Instance.WorldWindowMono.OnShow();
            }
        }

        public void SelectTask(string id)
        {
            foreach (WorldWindowItemContext task in Items)
            {
                // The string is parsed once per entry. The first match wins, and no match leaves
                // the selection as it was.
                if (task.id == id.ToInt())
                {
                    curSelectedWorldWindowItem = task;
                    return;
                }
            }
        }

        public void SelectTaskByIndex(int index)
        {
            curSelectedWorldWindowItem = Items[index];
        }

        #endregion
    }
}
