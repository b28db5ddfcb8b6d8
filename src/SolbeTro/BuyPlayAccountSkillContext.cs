/*
 * Bindable holder for the account skill context shown on the buy-play page.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class BuyPlayAccountSkillContext : Context
    {
        private readonly Property<AccountSkillContext> AccountSkillContextProperty = new Property<AccountSkillContext>();

        public BuyPlayAccountSkillContext()
            : base()
        {
            // AccountSkillContext and BuyPlayAccountSkillModel write through
            // ContextMgr.BuyPlayAccountSkill, so this context must be constructed before they push
            // anything here.
            MonoSingletonBase<ContextMgr>.Instance.BuyPlayAccountSkill = this;
        }

        /// <summary>
        /// 获取或设置账号技能上下文
        /// </summary>
        public AccountSkillContext AccountSkillContext
        {
            get { return this.AccountSkillContextProperty.Value; }
            set { this.AccountSkillContextProperty.Value = value; }
        }

    }

}
