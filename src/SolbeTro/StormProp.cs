/*
 * On pickup, runs the shared prop pickup logic, then calls the role skill's PlayHongHuang with
 * true.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 风暴
    /// </summary>
    public class StormProp : PropsBase
    {
        public override void GetItem()
        {
            base.GetItem();
            RoleController.Instance.roleSkill.PlayHongHuang(true);
        }
    }
}
