/*
 * On pickup, plays the restore particle on the role and adds a flat 100 to the role's current HP,
 * with no clamping done here.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 药剂
    /// </summary>
    public class DrugProp : PropsBase
    {
        public override void GetItem()
        {
            base.GetItem();
            RoleController.Instance.rolePartical.PlayRestorePowerParticle();
            int resetHp = 100;
            GameInfo.Instance.RoleInfo.CurHp += resetHp;
        }
    }
}
