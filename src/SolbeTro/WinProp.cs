/*
 * On pickup, ends the level as a win through GameController.Win, without the base pickup handling.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 胜利公共道具
    /// </summary>
    public class WinProp : PropsBase
    {

        public override void GetItem()
        {
            GameController.Instance.Win();
        }

    }
}
