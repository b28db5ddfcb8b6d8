/*
 * A base for guide steps: it holds an isShow flag, and subclasses override the no-op Show.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Core.Presentation;

namespace SolbeTro
{
    public class GuideBase : MonoBehaviour
    {
        protected bool isShow = false;

        private void Start()
        {

        }

        public virtual void Show(bool isShow)
        {

        }
    }
}
