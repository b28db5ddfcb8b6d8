/*
 * Stands in for Data Bind for Unity's DataProvider and DataBinding (Presentation). A DataBinding
 * holds one bound value and raises ValueChanged when it is set, and GetValue<T> converts that value
 * to T. A DataProvider computes Value from its bindings. AddBinding makes each change of a binding
 * run UpdateValue, and OnValueChanged hands the provider's new value to its listeners.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Slash.Unity.DataBind.Core.Presentation
{
    [Serializable]
    public class DataBinding
    {
        private object value;

        public event Action<object> ValueChanged;

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                if (ValueChanged != null) ValueChanged(value);
            }
        }

        public T GetValue<T>()
        {
            if (value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public abstract class DataProvider : MonoBehaviour
    {
        public event Action<object> ValueChanged;

        public abstract object Value { get; }

        protected abstract void UpdateValue();

        protected void AddBinding(DataBinding binding)
        {
            if (binding != null)
            {
                binding.ValueChanged += v => UpdateValue();
            }
        }

        protected void OnValueChanged(object newValue)
        {
            if (ValueChanged != null) ValueChanged(newValue);
        }
    }
}
