/*
 * On pickup, calls PlayLeidian with 10 times one plus the prop-time bonus, so a 0.2 bonus gives
 * 12.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 获得闪电
    /// </summary>
    public class LeidianProp : PropsBase
    {
        public override void GetItem()
        {
            base.GetItem();
            RoleController.Instance.roleSkill.PlayLeidian(10 * (1 + GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Addition_prop_time)));
        }
    }
}
