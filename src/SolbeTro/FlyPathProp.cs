/*
 * On pickup, hides the path model and starts a ChangeToCheck change of the chosen Type at
 * TriggerPos. The change lasts useTime plus 0.5, so the default useTime of 3 gives 3.5.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 飞行怪物路径公共道具
    /// </summary>
    public class FlyPathProp : PathProp
    {
        public ChangeToCheck.ChangeType Type;
        public Vector3 TriggerPos = Vector3.zero;
        public override void Init()
        {
            base.Init();
        }

        public override void GetItem()
        {
            model.gameObject.SetActive(false);
            ChangeToCheck.Instance.StartChange(TriggerPos, Type, useTime + 0.5f);
        }

    }
}
