/*
 * Turns on the role's silk skill trigger in GetItem, without the base pickup, and turns it off
 * again in ExitItem after the base exit handling.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 绸缎道具
    /// </summary>
    public class SilkProp : PropsBase
    {

        public override void GetItem()
        {
            RoleController.Instance.SilkSkillTrriger();
        }

        public override void ExitItem()
        {
            base.ExitItem();
            RoleController.Instance.ResetSilkSkillTrriger();
        }
    }
}
