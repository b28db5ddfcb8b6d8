/*
 * On pickup, runs the base pickup and then calls the role skill PlayHongHuang with true.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 获得玉佩
    /// </summary>
    public class HongHuangProp : PropsBase
    {
        public override void GetItem()
        {
            base.GetItem();
            RoleController.Instance.roleSkill.PlayHongHuang(true);
        }
    } 
}
