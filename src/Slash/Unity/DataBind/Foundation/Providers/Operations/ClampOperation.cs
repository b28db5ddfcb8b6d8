/*
 * Exposes the bound argument clamped to [Min, Max] as an int. Awake registers the binding so that
 * argument changes reach UpdateValue, which pushes the new Value to listeners.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;

namespace Slash.Unity.DataBind.Foundation.Providers.Operations
{
    /// <summary>
    /// Provides the argument clamped between a minimum and a maximum, as an integer.
    /// </summary>
    [AddComponentMenu("Data Bind/Foundation/Formatters/[DB] ClampOperation")]
    public class ClampOperation : DataProvider
    {
        /// <summary>
        /// Number that should be clamped.
        /// </summary>
        public DataBinding Argument;

        /// <summary>
        /// Lower bound, default: 0
		/// </summary>
		[Tooltip("Multiple to round to, default: 1")]
		public int Min;

		/// <summary>
		/// Upper bound, default: 1
		/// </summary>
		public int Max = 1;

        /// <summary>
        /// Value that has been clamped.
        /// </summary>
        public override object Value
        {
            get
            {
                float number = Argument.GetValue<float>();
                // The float is clamped first and the cast then truncates toward zero: 0.7 with Min
                // 0 and Max 1 gives 0, 7.9 with Max 5 gives 5, and -0.5 with Min -1 gives 0.
                return (int)Mathf.Clamp(number, Min, Max);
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
