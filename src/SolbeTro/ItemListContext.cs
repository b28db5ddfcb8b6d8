/*
 * Builds a bound list of ItemContext entries from two parallel lists: item ids first, then counts.
 */
using CustomET;
using Slash.Unity.DataBind.Core.Data;
using System.Collections.Generic;

namespace SolbeTro
{
    public class ItemListContext : Context
    {
        private readonly Collection<ItemContext> ListItems = new Collection<ItemContext>();
        public override void Update(object obj)
        {
            var data = obj as List<List<int>>;
            List<int> itemIdLst = data[0];
            List<int> itemDataLst = data[1];
            // The collection is cleared first, so each Update replaces the list instead of
            // appending to it.
            Lists.Clear();
            for (int i = 0; i < itemIdLst.Count; i++)
            {
                ItemContext ic = new ItemContext(itemIdLst[i]);
                // The counts list must be at least as long as the ids list, or this index throws.
                ic.Count = itemDataLst[i];
                Lists.Add(ic);
            }
        }
        public Collection<ItemContext> Lists { get { return ListItems; } }
    }
}
