/*
 * Holds the bindable collection of skateboard rows and registers itself as ContextMgr.Skate when
 * constructed, so SkateModel fills the most recently built instance.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    public class SkateUIContext : Context
    {
        public SkateUIContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.Skate = this;
        }

        readonly Collection<SkateItemContext> skateItems = new Collection<SkateItemContext>();
        public Collection<SkateItemContext> SkateItems { get { return this.skateItems; } }

        public void SelectSkate()
        {

        }
    }
}
