/*
 * Moves role MP each physics step, draining it while the role glides and regenerating it
 * otherwise; both stop while the game is paused. RoleRTInfo clamps MP between zero and maxMp. When
 * MP hits zero, GameController.MpChange ends gliding, so the next step switches to regeneration.
 */
using UnityEngine;
namespace SolbeTro
{
    public class MpController:MonoBehaviour
    {
        /// <summary>
        /// This is a separate enum from HpController.State, despite the matching names.
        /// </summary>
        public enum State
        {
            Lose,
            Stop,
            Add
        }
        public static MpController Instance;
        private State curState = State.Stop;

        void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            
        }
        void FixedUpdate()
        {
            UpdateState();
            switch (curState)
            {
                case State.Lose:
                    GameInfo.Instance.RoleInfo.LoseMp();
                    break;
                case State.Add:
                    GameInfo.Instance.RoleInfo.AddMp();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 更新状态
        /// </summary>
        public void UpdateState()
        {
            if (GameInfo.Instance.IsPause)
            {
                curState = State.Stop;
            }
            else
            {
                if(RoleController.Instance.roleGlidingController.IsGliding)
                {
                    curState = State.Lose;
                }
                else
                {
                    curState = State.Add;
                }
            }
        }
    }
}
