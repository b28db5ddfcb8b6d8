/*
 * Monster that walks in from the right. Init starts its move animation, and once the player comes
 * into find range it slides 90 units left in local x over 65 s. The pause event and the
 * SetAnimPauseState hook both pause or resume its transform tweens.
 */
using UnityEngine;
using DG.Tweening;

namespace SolbeTro
{
    /// <summary>
    /// 移动怪类型
    /// </summary>
    public class MoveMonsObs : MonsterObs
    {
        void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += new GameInfo.DataChangeHandle<bool>(PauseEvent);
        }

        void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= new GameInfo.DataChangeHandle<bool>(PauseEvent);
        }

        public override void Init()
        {
            base.Init();
            monsterAnimator.Move();
        }

        public override void FindCollider()
        {
            base.FindCollider();
            // Checked after the base call; an inactive monster stays where it is.
            if (!isActive)
            {
                return;
            }
            // Clearing earlier tweens keeps repeated finds from stacking moves; the slide speed is
            // 90 / 65 ≈ 1.38 units per second.
            transform.DOKill();
            transform.DOBlendableLocalMoveBy(new Vector3(-90, 0, 0), 65f).SetEase(Ease.Linear);
        }

        /// <summary>
        /// 应对wap中移动怪物对应特效 来回移动的暂停
        /// </summary>
        /// <param name="pause"></param>
        public override void SetAnimPauseState(bool pause)
        {
            if (pause)
            {
                transform.DOPause();
            }
            else
            {
                transform.DOPlay();
            }
        }

        /// <summary>
        /// 碰撞范围攻击怪
        /// </summary>
        public override void AttackCollider()
        {
            if (!isActive)
            {
                return;
            }
            base.AttackCollider();
        }

        private void PauseEvent(bool isPause)
        {
            // While attacking, pause changes are ignored and the tween keeps its current state.
            if (isAttacking)
            {
                return;
            }
            if (isPause)
            {
                transform.DOPause();
            }
            else
            {
                transform.DOPlay();
            }
        }
    }
}
