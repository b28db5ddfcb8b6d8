/*
 * Fills the buy-play page with the account skill context built for skill 1.
 * ContextMgr.BuyPlayAccountSkill must already be registered by its context's constructor.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class BuyPlayAccountSkillModel : Singleton<BuyPlayAccountSkillModel>
    {

        public void Init()
        {
            GetContext();
        }

        public void GetContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.BuyPlayAccountSkill.AccountSkillContext 
                = Singleton<AccountSkillModel>.Instance.GetContext(1);
        }

    }
}
