/*
 * On pickup, turns on double attack for 10 scaled by the prop-time bonus; a GetPercentAdd result
 * of 0.5 gives 10 * 1.5 = 15.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 双倍攻击力道具
    /// </summary>
    public class DoubleAtkProp : PropsBase
    {

        public override void Init()
        {
            base.Init();
        }

        public override void GetItem()
        {
            base.GetItem();
            GameInfo.Instance.RoleInfo.SetDoubleAtk(10 * (1 + GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Addition_prop_time)));
        }

    }
}
