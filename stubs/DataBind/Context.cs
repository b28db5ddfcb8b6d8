/*
 * Stands in for Data Bind for Unity's Context, in the customised form the game's contexts expect:
 * the virtual hooks Init, OnShow, OnHide, Update(object) and Update(object, Action), the isAuto
 * flag, and RegisterListener. RegisterListener(path, listener) finds the Property behind the
 * named property by Data Bind's naming rule. That is a field named path + "Property", in any
 * letter case, declared on the context's class or a base class. The listener then runs with the
 * new value on every change. A name with no such field registers nothing.
 *
 * When Init runs: once per context, from the first ContextHolder that shows it, just before the
 * first OnShow. A holder shows its context from its Start on, so Init comes after every Awake of
 * the scene that holds it. ModelMgr.Awake has filled the collections by then, as
 * PartnerUIContext.Init needs. UIContext's save listeners are in place before the scene's first
 * Update when a holder of it is active at load. A context that no holder shows is never Init'ed.
 */
using System;
using System.Reflection;

namespace Slash.Unity.DataBind.Core.Data
{
    public class Context
    {
        /// <summary>Set when a window was opened by the game itself rather than by the user.</summary>
        public bool isAuto;

        private bool initialized;

        public virtual void Init()
        {
        }

        public virtual void OnShow()
        {
        }

        public virtual void OnHide()
        {
        }

        public virtual void Update(object obj)
        {
        }

        /// <summary>Hands on to Update(object) unless a context overrides this form.</summary>
        public virtual void Update(object obj, Action act)
        {
            Update(obj);
        }

        public void RegisterListener(string path, Action<object> onValueChanged)
        {
            for (Type type = GetType(); type != null && type != typeof(Context); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Property).IsAssignableFrom(field.FieldType)
                        && string.Equals(field.Name, path + "Property", StringComparison.OrdinalIgnoreCase))
                    {
                        Property property = (Property)field.GetValue(this);
                        if (property != null)
                        {
                            property.ValueChanged += onValueChanged;
                        }
                        return;
                    }
                }
            }
        }

        internal void EnsureInit()
        {
            if (!initialized)
            {
                initialized = true;
                Init();
            }
        }
    }
}
