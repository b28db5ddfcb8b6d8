/*
 * On pickup, calls PlayPegtopKill with 10 times one plus the prop-time bonus, for example 12 for a
 * 0.2 bonus.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 获得陀螺
    /// </summary>
    public class SpiralProp : PropsBase
    {
        public override void GetItem()
        {
            base.GetItem();

            RoleController.Instance.roleSkill.PlayPegtopKill(10 * (1 + GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Addition_prop_time)));
        }
    }
}
