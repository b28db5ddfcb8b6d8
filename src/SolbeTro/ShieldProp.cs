/*
 * On pickup, runs the base pickup and gives the role a shield through OneceShield.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 盾牌道具
    /// </summary>
    public class ShieldProp : PropsBase
    {

        public override void GetItem()
        {
            base.GetItem();
            RoleController.Instance.OneceShield();
        }
    }
}
