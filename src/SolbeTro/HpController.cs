/*
 * Drains role HP once per physics step through RoleRTInfo.LoseHp. Drain stops while the game is
 * paused, a permanent hold is set or a timed hold is still running. UpdateState picks the state
 * each FixedUpdate and only ever chooses Stop or Lose, so the Add case never runs.
 */
using UnityEngine;
namespace SolbeTro
{
    public class HpController:MonoBehaviour
    {
        #region Enum
        public enum State
        {
            Lose,
            Stop,
            Add
        }

        #endregion

        public static HpController Instance;
        private State curState=State.Stop;

        #region private Variables
        private float holdTime;
        private float curHoldTime;
        private bool IsTimeHold=false;
        private bool IsAwakeHold=false;
        #endregion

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
                case State.Lose: GameInfo.Instance.RoleInfo.LoseHp();
                    break;
                case State.Add:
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
            // Pause and the awake hold are checked first, so paused time does not count toward a
            // timed hold.
            if(GameInfo.Instance.IsPause || IsAwakeHold)
            {
                curState = State.Stop;
            }
            else
            {
                
                if(IsTimeHold)
                {
                    // In FixedUpdate, Time.deltaTime is the fixed step. SetHoldTime(1) with a 0.02
                    // step gives 50 steps without drain, and drain resumes on the step where the
                    // hold ends.
                    curHoldTime += Time.deltaTime;
                    if(curHoldTime>=holdTime)
                    {
                        IsTimeHold = false;
                    }
                    else
                    {
                        curState = State.Stop;
                        return;
                    }
                }
                curState = State.Lose;
            }
        }
        #region Public Method
        public void SetHoldTime(float time)
        {
            holdTime = time;
            curHoldTime = 0;
            IsTimeHold = true;
        }
        #endregion

        #region Change
        /// <summary>
        /// 设置一直挂起
        /// </summary>
        /// <param name="isTrue"></param>
        public void SetAwakeHold(bool isTrue)
        {
            // This hold never expires by itself; Win sets it.
            IsAwakeHold = isTrue;
        }
        #endregion
    }
}
