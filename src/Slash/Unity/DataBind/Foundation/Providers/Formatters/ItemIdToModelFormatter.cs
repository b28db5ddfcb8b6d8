/*
 * Maps a bound item id to the Model column of its ItemConfig row. It refreshes whenever the bound
 * id changes, because Awake registers the binding and UpdateValue republishes Value.
 */
using SolbeTro;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;

namespace Slash.Unity.DataBind.Foundation.Providers.Formatters
{
    /// <summary>
    /// Provides item data if item id is valid and text empty for invalid item ids.
    /// </summary>
    [AddComponentMenu("Data Bind/Foundation/Formatters/[DB] ItemIdToModelFormatter")]
    public class ItemIdToModelFormatter : DataProvider
    {
        /// <summary>
        /// Item id to map item data to.
        /// </summary>
        public DataBinding Argument;

        /// <summary>
        /// Item data.
        /// </summary>
        public override object Value
        {
            get
            {
                if (this.Argument == null)
                {
                    return string.Empty;
                }

                // No binding, an id of 0 or no loaded ItemConfig each yield an empty string
                // instead of a lookup.
                var id = this.Argument.GetValue<int>();
                if (id == 0)
                {
                    return string.Empty;
                }

                return Singleton<ConfigData>.Instance.ItemConfig == null ? string.Empty : Singleton<ConfigData>.Instance.ItemConfig[id]["Model"];
            }
        }

        protected void Awake()
        {
            this.AddBinding(this.Argument);
        }

        protected override void UpdateValue()
        {
            this.OnValueChanged(this.Value);
        }
    }
}
