/*
 * On pickup, grants invincibility. The same value, 10 times one plus the prop-time bonus, goes to
 * the UI duration for id 4204 and to HpController's hold time.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 获得无敌道具
    /// </summary>
    public class PowerProp : PropsBase
    {
        public override void GetItem()
        {
            base.GetItem();
            float val = 10 * (1 + GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Addition_prop_time));
            GameUIControl.Instance.AddDuration(4204, val);
            HpController.Instance.SetHoldTime(val);
        }

    }
}
