/*
 * Stands in for Data Bind for Unity's setters (Foundation.Setters). SingleSetter<T> passes each
 * new value of its Data binding to OnValueChanged while it is enabled, and the bound value (once
 * there is one) each time it is enabled. ComponentSingleSetter adds the Target component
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
        }

        protected virtual void OnEnable()
        {
            if (Data != null)
            {
                Data.ValueChanged += Apply;
                if (Data.Value != null)
                {
                    Apply(Data.Value);
                }
            }
        }

        protected virtual void OnDisable()
        {
            if (Data != null)
            {
                Data.ValueChanged -= Apply;
            }
        }

        private void Apply(object value)
        {
            OnValueChanged(Data.GetValue<T>());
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
