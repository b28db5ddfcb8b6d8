/*
 * Pickup that leads into the boss space. It plays the "Role_BaoDian" effect at the item's position
 * and calls GameController.EnterBossSpace 0.2 seconds later through Invoke.
 */
using UnityEngine;
using PathologicalGames;

namespace SolbeTro
{
    /// <summary>
    /// 触发怪物冲刺Boss入口的公共道具
    /// </summary>
    public class MonsterSpaceProp : PropsBase
    {
        public override void Init()
        {
            base.Init();
        }

        public override void GetItem()
        {
            // Returning before base.GetItem means a dying role skips both the base pickup handling
            // and the effect.
            if (RoleController.Instance.isDying)
            {
                //如果在死亡状态下则屏蔽获得
                return;
            }
            base.GetItem();
            RunscenePSMgr.Instance.PlayItemEffect(transform.position, "Role_BaoDian");
            Invoke("EnterMonsSpace", 0.2f);
        }

        void EnterMonsSpace()
        {
            GameController.Instance.EnterBossSpace();
        }
    }
}
