/*
 * Monster the player can tread on: BeTread flags a tread kill and springs the role toward
 * targetPosition using curveValue and springTime.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 弹射➕踩踏怪物类型
    /// </summary>
    public class SpringMonsObs : MonsterObs
    {
        public Transform targetPosition;
        public float curveValue = 0.6f;
        public float springTime = 0.2f;
       
        public override void BeTread()
        {
            base.BeTread();
            isTreadMons = true;
            RoleController.Instance.TreadMons(targetPosition.position, curveValue, springTime);
        }
    }
}
