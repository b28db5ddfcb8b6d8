/*
 * Monster that plays its move animation from Init and, through empty overrides, ignores both find
 * and attack collider callbacks.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 停留怪物类型
    /// </summary>
    public class StayMonsterObs : MonsterObs
    {

        public override void Init()
        {
            base.Init();
            monsterAnimator.Move();
        }

        public override void FindCollider()
        {
        }
        public override void AttackCollider()
        {
        }
    }
}
