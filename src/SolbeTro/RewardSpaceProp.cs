/*
 * Counts collected fly seeds in FlySeedCount. When the count reaches the threshold of an enabled
 * fly upgrade, it resets the count and spawns the trigger prop that leads into the reward space.
 */
using UnityEngine;
using PathologicalGames;

namespace SolbeTro
{
    /// <summary>
    /// 触发奖励空间飞行能力的公共道具
    /// </summary>
    public class RewardSpaceProp : PropsBase
    {

        public override void Init()
        {
            base.Init();
        }

        public override void GetItem()
        {
            base.GetItem();
            RoleRTInfo roleInfo = GameInfo.Instance.RoleInfo;
            int _count = ++roleInfo.FlySeedCount;
            // The thresholds are 4 for Playing_fly1, 3 for Playing_fly2 and 2 for Playing_fly3, so
            // with only fly2 enabled the third seed triggers. If no upgrade is enabled, the count
            // keeps rising and nothing spawns.
            if ((GameInfo.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Playing_fly1) && _count >= 4)
                || (GameInfo.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Playing_fly2) && _count >= 3)
                || (GameInfo.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Playing_fly3) && _count >= 2))
            {
                GameInfo.Instance.RoleInfo.FlySeedCount = 0;
                RoleController.Instance.roleSkill.CreateRewardSpaceTriggerProp();
            }
        }

    }
}
