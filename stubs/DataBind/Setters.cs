/*
 * Stands in for Data Bind for Unity's setters (Foundation.Setters). SingleSetter<T> passes each
 * new value of its Data binding to OnValueChanged. ComponentSingleSetter adds the Target component
 * it sets. When no Target was assigned, it takes the component of that type on its own object, as
 * Reset does in the editor.
 */
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;

namespace Slash.Unity.DataBind.Foundation.Setters
{
    public abstract class SingleSetter<T> : MonoBehaviour
    {
        public DataBinding Data;

        protected virtual void Awake()
        {
            if (Data != null)
            {
                Data.ValueChanged += v => OnValueChanged(Data.GetValue<T>());
            }
        }

        protected abstract void OnValueChanged(T newValue);
    }

    public abstract class ComponentSingleSetter<TComponent, TData> : SingleSetter<TData> where TComponent : Component
    {
        public TComponent Target;

        protected override void Awake()
        {
            if (Target == null)
            {
                Target = GetComponent<TComponent>();
            }
            base.Awake();
        }

        protected virtual void Reset()
        {
            Target = GetComponent<TComponent>();
        }
    }
}
