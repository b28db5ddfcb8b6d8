/*
 * On pickup, calls RoleController.WinStopRun, without the base pickup handling.
 */
using UnityEngine;
using PathologicalGames;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 胜利公共道具--炸弹二号，2015/11/4添加，
    /// </summary>
    public class WinStopRunProp : PropsBase
    {
        public override void GetItem()
        {
            //停止向前跑掉，角色滑掉，停止捡宝箱
            RoleController.Instance.WinStopRun();
        }
    }
}
