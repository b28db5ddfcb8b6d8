/*
 * Pickup that plays the restore particle on the role and adds a flat 100 to the role's current HP.
 */
using UnityEngine;

namespace SolbeTro
{
    public class BloodProp : PropsBase
    {

        public override void GetItem()
        {
            base.GetItem();
            RoleController.Instance.rolePartical.PlayRestorePowerParticle();
            int hpAdd = 100;
            GameInfo.Instance.RoleInfo.CurHp += hpAdd;
        }
    }
}
