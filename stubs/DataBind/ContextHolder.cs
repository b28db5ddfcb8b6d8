/*
 * Stands in for Data Bind for Unity's ContextHolder: the component through which a page or window
 * shows a context. From its Start on, the holder shows its context while its object is enabled.
 * It first runs the context's Init once (see Context), then calls OnShow, and it calls OnHide when
 * the object is disabled. When Context is replaced on a shown holder, the old context is hidden
 * and the new one is shown.
 */
using UnityEngine;
using DataContext = Slash.Unity.DataBind.Core.Data.Context;

namespace Slash.Unity.DataBind.Core.Presentation
{
    public class ContextHolder : MonoBehaviour
    {
        private object context;
        private bool shown;

        public object Context
        {
            get { return context; }
            set
            {
                if (ReferenceEquals(context, value))
                {
                    return;
                }
                Hide();
                context = value;
                if (started && enabled && gameObject.activeInHierarchy)
                {
                    Show();
                }
            }
        }

        void Start()
        {
            // The engine has marked it started (MonoBehaviour.started) before calling Start.
            Show();
        }

        void OnEnable()
        {
            if (started)
            {
                Show();
            }
        }

        void OnDisable()
        {
            Hide();
        }

        private void Show()
        {
            DataContext c = context as DataContext;
            if (c == null || shown)
            {
                return;
            }
            shown = true;
            c.EnsureInit();
            c.OnShow();
        }

        private void Hide()
        {
            if (!shown)
            {
                return;
            }
            shown = false;
            DataContext c = context as DataContext;
            if (c != null)
            {
                c.OnHide();
            }
        }
    }
}
