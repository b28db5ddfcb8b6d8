/*
 * Pickup that starts the role skill PlayTianshen with a duration of 10 scaled by one plus the
 * prop-time percent bonus.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class ChaoShenProp : PropsBase
    {
        public ChaoShenProp()
        {
        }

        public override void GetItem()
        {
            base.GetItem();
            RoleController.Instance.roleSkill.PlayTianshen(10 * (1 + GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Addition_prop_time)));
        }
    }
}
