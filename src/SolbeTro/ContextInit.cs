/*
 * Binds this screen's ContextHolder to one of ContextMgr's context fields, chosen by name in the
 * Inspector.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;

namespace SolbeTro
{
    /// <summary>
    /// 用法：给当前挂听UI添加ContextHolder组件，并接受MainContext等Context的初始化
    /// </summary>
    public class ContextInit : MonoBehaviour
    {
        public string ContextMgrName;

        private ContextHolder Holder;
        // Use this for initialization
        void Awake()
        {
            Holder = GetComponent<ContextHolder>();
            // ContextMgrName must exactly match a public field of ContextMgr, such as Main or
            // Shop; otherwise GetField returns null and Awake throws.
            Holder.Context = ContextMgr.Instance.GetType().GetField(ContextMgrName).GetValue(ContextMgr.Instance);
        }

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
