/*
 * Takes the role into the reward space. GetItem pauses the game and starts the fly prelude. Its
 * callback, EnterRewardSpace, starts the animator and skateboard dash. After 0.3 seconds
 * EnterSpace unpauses the game, puts the role back at originalRolePos, hides the skateboard and
 * enters the space.
 */
using UnityEngine;
using PathologicalGames;

namespace SolbeTro
{
    /// <summary>
    /// 公共道具，玩家飞起(起飞开始的时候)触发进入奖励空间
    /// </summary>
    public class RewardSpaceTriggerProp : PropsBase
    {
        RoleController RoleCtrl;

        public override void Init()
        {
            base.Init();
            // RoleCtrl is cached here, so Init has to run before GetItem.
            RoleCtrl = RoleController.Instance;
        }

        public override void GetItem()
        {
            base.GetItem();
            GameInfo.Instance.IsPause = true;
            RoleCtrl.FlyPrelude(EnterRewardSpace);
        }

        void EnterRewardSpace()
        {
            RoleCtrl.animatorManager.Dash();
            RoleCtrl.skateboardMgr.Dash();
            Invoke("EnterSpace", 0.3f);
        }

        void EnterSpace()
        {
            GameInfo.Instance.IsPause = false;
            RoleCtrl.transform.position = RoleCtrl.originalRolePos;
            RoleCtrl.skateboardMgr.HideSkateboard();
            GameController.Instance.EnterRewardSpace();
        }

    }
}
