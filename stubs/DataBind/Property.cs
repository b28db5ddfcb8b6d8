/*
 * Stands in for Data Bind for Unity's data holders (Slash.Unity.DataBind.Core.Data). Property<T>
 * keeps a value and raises ValueChanged with the new value whenever it changes (setting an equal
 * value raises nothing). Collection<T> is a list that raises ItemAdded, ItemRemoved and Cleared.
 * A context exposes each as a public property backed by a private field named after it
 * (goldProperty for Gold), which is how Context.RegisterListener finds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Slash.Unity.DataBind.Core.Data
{
    public abstract class Property
    {
        public event Action<object> ValueChanged;

        public abstract object GetValue();

        protected void OnValueChanged(object newValue)
        {
            if (ValueChanged != null)
            {
                ValueChanged(newValue);
            }
        }
    }

    public class Property<T> : Property
    {
        private T value;

        public Property()
        {
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                OnValueChanged(value);
            }
        }

        public override object GetValue()
        {
            return value;
        }
    }

    public class Collection<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();

        public event Action<object> ItemAdded;
        public event Action<object> ItemRemoved;
        public event Action Cleared;

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public void Add(T item)
        {
            items.Add(item);
            if (ItemAdded != null) ItemAdded(item);
        }

        public void RemoveAt(int index)
        {
            T item = items[index];
            items.RemoveAt(index);
            if (ItemRemoved != null) ItemRemoved(item);
        }

        public void Clear()
        {
            items.Clear();
            if (Cleared != null) Cleared();
        }

        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
