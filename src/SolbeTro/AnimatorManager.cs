/*
 * Drives a character's Animator by setting named bool, float and trigger parameters, and tracks a
 * three-step attack combo from the animator's own state changes. Init must run first: it finds the
 * child Animator and hands this instance to every AnimatorStateCallBack on the controller, whose
 * state enter and exit callbacks then reach MotionEnterHandler and MotionExitHandler. Attack picks
 * its trigger from attackState, and attackState moves on only when the animator actually enters an
 * attack state. It goes back to NoneAttack at the end of a combo or after a 0.5 s Invoke. The Show
 * coroutines chain through the IsShow flag, which the state callback clears when a show clip
 * exits.
 */
using UnityEngine;
using System.Collections;
using CustomET;

namespace SolbeTro
{
    public class AnimatorManager : MonoBehaviour
    {
        /// <summary>
        /// Last combo step the animator entered. Attack reads it to choose the next trigger.
        /// </summary>
        private enum AttackState
        {
            NoneAttack,
            Attack1,
            Attack2,
            Attack3,
        }

        /// <summary>
        /// Assigned only in Init. Every other member dereferences it.
        /// </summary>
        private Animator anim;
        private AnimatorStateInfo animState;

        private CharacterController character;

        /// <summary>
        /// Mirrors the animator bool "IsShow". The Show coroutines poll it, and
        /// AnimatorStateCallBack sets it false when Show1 or Show2 exits.
        /// </summary>
        private bool isShow = false;

        private bool isMoveForward = false;    // 是否向前移动

        /// <summary>
        /// Alternation counter for StayLittleActionLoop. It is reset to 0 each time forward
        /// movement stops.
        /// </summary>
        private int count = -1;

        private AttackState attackState = AttackState.NoneAttack;      // 记录角色攻击状态

        private Vector3 moveDelta = Vector3.zero;

        public void Init()
        {
            anim = GetComponentInChildren<Animator>();
            // Each behaviour gets this instance so its enter and exit callbacks reach the handlers
            // below. Before this runs, their field is null and they ignore events.
            AnimatorStateCallBack[] behaviours = anim.GetBehaviours<AnimatorStateCallBack>();
            for (int i = 0; i < behaviours.Length; i++)
            {
                behaviours[i].animatorController = this;
            }
        }

        public bool IsGround
        {
            set { anim.SetBool("IsGround", value); }
        }

        public bool IsShow
        {
            get { return isShow; }
            set
            {
                anim.SetBool("IsShow", value);
                isShow = value;
            }
        }

        /// <summary>
        /// Setting true stops the idle-fidget loop. Setting false restarts it from a fresh count,
        /// so the loop runs only while standing.
        /// </summary>
        public bool IsMoveForward
        {
            get
            {
                return isMoveForward;
            }
            set
            {
                isMoveForward = value;
                anim.SetBool("IsMoveForward", value);
                if (value)
                {
                    CancelInvoke("StayLittleActionLoop");
                }
                else
                {
                    // 向前移动循环待机动画
                    count = 0;
                    CancelInvoke("StayLittleActionLoop");
                    // First call after 0.5 s, then every 6 s. CancelInvoke first keeps two loops
                    // from running at once.
                    InvokeRepeating("StayLittleActionLoop", 0.5f, 6.0f);
                }
            }
        }

        private void StayLittleActionLoop()
        {
            count++;
            // After the reset to 0 the first call makes count 1, which is odd, so Action2 plays
            // first. Then Action1 (2), Action2 (3), and so on.
            if (count % 2 == 0)
            {
                anim.SetTrigger("StayLittleAction1Trigger");
            }
            else
            {
                anim.SetTrigger("StayLittleAction2Trigger");
            }
        }

        /// <summary>
        /// True also fires the trigger. False only clears the bool, so an unconsumed SlideTrigger
        /// can still fire later.
        /// </summary>
        public bool IsSlide
        {
            set
            {
                anim.SetBool("IsSlide", value);
                if (value)
                {
                    anim.SetTrigger("SlideTrigger");
                }
            }
        }

        public bool IsRoll
        {
            set
            {
                anim.SetBool("IsRoll", value);
                if (value)
                {
                    anim.SetTrigger("RollTrigger");
                }
            }
        }

        public bool IsClimb
        {
            set
            {
                anim.SetBool("IsClimb", value);
                if (value)
                {
                    anim.SetTrigger("ClimbTrigger");
                }
            }
        }

        public bool IsBounce
        {
            set
            {
                anim.SetBool("IsBounce", value);
                if (value)
                {
                    anim.SetTrigger("BounceTrigger");
                }
            }
        }

        public bool IsStrop
        {
            set
            {
                anim.SetBool("IsStrop", value);
                if (value)
                {
                    anim.SetTrigger("StropTrigger");
                }
                else
                {
                    // Clearing a pending trigger keeps it from firing after the state was turned
                    // off. Slide, Roll, Climb and Bounce do not do this.
                    anim.ResetTrigger("StropTrigger");
                }
            }
        }

        public bool IsVerticalStrop
        {
            set
            {
                anim.SetBool("IsVerticalStrop", value);
                if (value)
                {
                    anim.SetTrigger("VerticalStropTrigger");
                }
                else
                {
                    anim.ResetTrigger("VerticalStropTrigger");
                }
            }
        }

        public bool IsFly
        {
            set
            {
                anim.SetBool("IsFly", value);
                if (value)
                {
                    anim.SetTrigger("FlyTrigger");
                }
                else
                {
                    anim.ResetTrigger("FlyTrigger");
                }
            }
        }

        public bool IsGlide
        {
            set
            {
                anim.SetBool("IsGlide", value);
                if (value)
                {
                    anim.SetTrigger("GlideTrigger");
                }
                else
                {
                    anim.ResetTrigger("GlideTrigger");
                }
            }
        }

        public bool IsDead
        {
            set { anim.SetBool("IsDead", value); }
        }

        public bool IsDrag
        {
            set { anim.SetBool("IsDrag", value); }
        }

        public void BounceJump()
        {
            anim.SetTrigger("BounceJumpTrigger");
        }

        public void Idle()
        {
            // Sets a bool parameter, not a trigger, so it stays true until something else writes
            // it.
            anim.SetBool("IdleTrigger", true);
        }

        public void StartGame()
        {
            anim.SetTrigger("StartTrriger");
        }

        public void Run()
        {
            anim.SetTrigger("RunTrigger");
        }

        public void Dash()
        {
            anim.SetTrigger("DashTrigger");
        }

        // 游戏界面动画
        public void Enter()
        {
            anim.SetTrigger("EnterTrigger");
            ToShow();
        }

        /// <summary>
        /// StopCoroutine with a string only stops coroutines started with a string, so the Show
        /// chain is always started by name here.
        /// </summary>
        public void ToShow()
        {
            anim.SetBool("Run1", false);
            StopCoroutine("Show");
            StartCoroutine("Show");
        }

        /// <summary>
        /// Stops both stages of the show chain. It clears IsShow only if set, so the animator bool
        /// is not rewritten needlessly, and returns the animator to Run1.
        /// </summary>
        public void StopShow()
        {
            StopCoroutine("Show");
            StopCoroutine("ShowAnimRepeatIE");
            if (IsShow)
            {
                IsShow = false;
            }
            if (!anim.GetBool("Run1"))
            {
                anim.SetBool("Run1", true);
            }
        }

        /// <summary>
        /// Plays the first show variant with IsShow1 false and waits until the callback clears
        /// IsShow. After 0.5 s it plays the IsShow1 variant and waits again. After 2 s it hands off
        /// to the endless random loop in ShowRepeat.
        /// </summary>
        IEnumerator Show()
        {
            // Restores normal playback speed, which the Spring methods may have changed.
            SetSpeed(1.0f);
            anim.SetBool("IsShow1", false);
            IsShow = true;
            while (IsShow)
            {
                // Polls once per frame until the show clip's exit clears IsShow.
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(0.5f);
            anim.SetBool("IsShow1", true);
            IsShow = true;

            while (IsShow)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(2);

            ShowRepeat();
        }

        void ShowRepeat()
        {
            // The integer Random.Range excludes its maximum, so it returns 1 or 2, a 50 % chance
            // of each show variant.
            anim.SetBool("IsShow1", Random.Range(1, 3) == 1 ? true : false);
            IsShow = true;
            StopCoroutine("ShowAnimRepeatIE");
            // ShowAnimRepeatIE calls back into ShowRepeat, so this loops until StopShow stops
            // "ShowAnimRepeatIE".
            StartCoroutine("ShowAnimRepeatIE");
        }

        IEnumerator ShowAnimRepeatIE()
        {
            while (IsShow)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(2);

            ShowRepeat();
        }

        public void ShowNow()
        {
            anim.SetTrigger("ShowNowTrigger");
        }

        public void Walk(float walk)
        {
            anim.SetFloat("Walk", walk);
        }

        public void WalkTrigger()
        {
            anim.SetTrigger("WalkTrigger");
        }

        public void RebornUpToRoad()
        {
            anim.SetBool("IsRebornUpToRoad", true);
        }

        public void RebornDownToRoad()
        {
            anim.SetBool("IsRebornUpToRoad", false);
            anim.SetTrigger("RebornDownToRoadTrigger");
        }

        public void Jump()
        {
            anim.SetTrigger("Jump1Trigger");
        }

        public void ResetDrop()
        {
            anim.ResetTrigger("DropTrigger");
        }

        public void Drop()
        {
            anim.SetTrigger("DropTrigger");
        }

        public void Drop2()
        {
            anim.SetTrigger("Drop2Trigger");
        }

        public void JumpTwice()
        {
            anim.SetTrigger("Jump2Trigger");
        }

        public void Behit()
        {
            anim.SetTrigger("BehitTrigger");
        }

        public void Lose()
        {
            anim.SetTrigger("LoseTrigger");
        }

        public void Win()
        {
            anim.SetTrigger("WinTrigger");
        }

        public void SetSpringState(bool state)
        {
            anim.SetBool("IsSpring", state);
        }

        /// <summary>
        /// Speed is the clip length divided by the wanted duration. For example, 0.63 / 0.315 gives
        /// 2.0, so the clip plays twice as fast. useTime must be above 0. The speed stays set for
        /// every later clip until SetSpeed is called again.
        /// </summary>
        public void SpringTread(float useTime)
        {
            float spativeTime = 0.63f;
            float speed = spativeTime / useTime;
            SetSpeed(speed);
            anim.SetTrigger("SprTreadTrigger");
        }

        public void SpringForward(float useTime)
        {
            float spativeTime = 0.63f;
            float speed = spativeTime / useTime;
            SetSpeed(speed);
            anim.SetTrigger("SprForwardTrigger");
        }

        public void SpringSide(float useTime)
        {
            float spativeTime = 0.7f;
            float speed = spativeTime / useTime;
            SetSpeed(speed);
            anim.SetTrigger("SprSideTrigger");
        }

        /// <summary>
        /// Same scaling with a 0.133 s clip: useTime 0.266 gives speed 0.5.
        /// </summary>
        public void SpringPersistent(float useTime)
        {
            float spativeTime = 0.133f;
            float speed = spativeTime / useTime;
            SetSpeed(speed);
            anim.SetTrigger("SprPersistentTrigger");
        }

        /// <summary>
        /// Press handler for the combo. Each call fires at most one trigger, and state only
        /// advances when the animator reports entering the attack.
        /// </summary>
        public void Attack()
        {
            //如果处于巨大化状态且范围内有敌人（无法判断是能打死的敌人）
            if (GameInfo.Instance.isEnlargeSpace && EnlargeSpaceCheck.Instance.ssiList.Count > 0
                && EnlargeSpaceCheck.Instance.ssiList[0].HP > 1)
            {
                anim.SetTrigger("EnlargeAttackTrigger");
                return;
            }

            //取消上一次攻击状态的重置
            CancelInvoke("ResetAttackState");
            // attackState changes only in MotionEnterHandler. Two presses before Attack1 starts
            // both fire Attack1Trigger. When the state is Attack3, no branch matches and no
            // trigger fires.
            if (attackState == AttackState.NoneAttack)
            {
                if (GameInfo.Instance.RoleInfo.IsPegtopKill)
                {
                    anim.SetTrigger("LeidianTrigger");
                }
                else
                {
                    anim.SetTrigger("Attack1Trigger");
                }
            }
            else if (attackState == AttackState.Attack1)
            {
                if (GameInfo.Instance.RoleInfo.IsPegtopKill)
                {
                    anim.SetTrigger("Leidian2Trigger");
                }
                else
                {
                    anim.SetTrigger("Attack2Trigger");
                }
            }
            else if (attackState == AttackState.Attack2)
            {
                // In Pegtop mode the combo is two steps, Leidian then Leidian2. A third press
                // restarts at the first step.
                if (GameInfo.Instance.RoleInfo.IsPegtopKill)
                {
                    ResetAttackState();
                    anim.SetTrigger("LeidianTrigger");
                }
                else
                {
                    anim.SetTrigger("Attack3Trigger");
                }
            }
        }

        public void ResetAttackState()
        {
            attackState = AttackState.NoneAttack;
        }


        public void LeidianActivate()
        {
            anim.SetTrigger("LeidianActivateTrigger");
        }

        /// <summary>
        /// Called from AnimatorStateCallBack.OnStateEnter with the entered state's short-name hash,
        /// matched against AnimatorNameDefine. Attack states advance attackState and play particles
        /// and sound.
        /// </summary>
        public void MotionEnterHandler(int shortNameHash)
        {
            if (shortNameHash == AnimatorNameDefine.Attack1State)       // 正在播放攻击动画
            {
                attackState = AttackState.Attack1;
                RoleController.Instance.isAttacking = true;
                RoleController.Instance.rolePartical.PlayAttack1Particle();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack1);
            }
            else if (shortNameHash == AnimatorNameDefine.Attack2State)
            {
                attackState = AttackState.Attack2;
                RoleController.Instance.isAttacking = true;
                RoleController.Instance.rolePartical.PlayAttack2Particle();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack2);
            }
            else if (shortNameHash == AnimatorNameDefine.Attack3State)
            {
                attackState = AttackState.Attack3;
                RoleController.Instance.isAttacking = true;
                RoleController.Instance.rolePartical.PlayAttack3Particle();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack3);
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack3_Exert);

                //前方比较近的距离内没有怪物，则超级弹不触发
                if (GameInfo.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Playing_attack3_buff)
                    && MonsterCheck.Instance.monsterList.Count > 0)
                {
                    // Sweeps the kill collider 5 units ahead of the role over 0.3 s.
                    KillHelperCheck.Instance.KillHelperTrriger(0.3f, 5f);
                    RunscenePSMgr.Instance.PlayItemEffect(RoleController.Instance.transform.position, "JN_chonjibo2", 0f, false);
                }
            }
            else if (shortNameHash == AnimatorNameDefine.LeidianAttack1)
            {
                attackState = AttackState.Attack1;
                RoleController.Instance.roleSkill.LiedianAttackEffect();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack1);
            }
            else if (shortNameHash == AnimatorNameDefine.LeidianAttack2)
            {
                attackState = AttackState.Attack2;
                RoleController.Instance.roleSkill.LiedianAttackEffect();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack2);
            }
            else        // 说明从攻击动画播放过渡到下一个动画了
            {
                if (RoleController.Instance != null)
                {
                    RoleController.Instance.isAttacking = false;
                }

                // 如果上一次状态时第三次攻击
                if (attackState == AttackState.Attack3)
                {
                    ResetAttackState();
                }
                else if (GameInfo.Instance.RoleInfo != null && GameInfo.Instance.RoleInfo.IsPegtopKill
                    && attackState == AttackState.Attack2)
                {
                    ResetAttackState();
                }
                else if (attackState != AttackState.NoneAttack)
                {
                    // 否则，说明连续点攻击太快了，动作没播完，则强制停0.5秒钟攻击状态，应该玩家不会在0.5秒内连续点5次以上
                    Invoke("ResetAttackState", 0.5f);
                }
            }
        }

        /// <summary>
        /// Exit-side counterpart of MotionEnterHandler. It applies the same end-of-combo and 0.5 s
        /// delayed-reset rules when an attack state finishes.
        /// </summary>
        public void MotionExitHandler(int shortNameHash)
        {
            if (shortNameHash == AnimatorNameDefine.Attack1State ||
                shortNameHash == AnimatorNameDefine.Attack2State ||
                shortNameHash == AnimatorNameDefine.Attack3State)
            {
                if (RoleController.Instance != null)
                {
                    RoleController.Instance.isAttacking = false;
                }

                if (attackState == AttackState.Attack3)
                {
                    ResetAttackState();
                }
                else if (attackState != AttackState.NoneAttack)
                {
                    Invoke("ResetAttackState", 0.5f);
                }
            }
            else if (shortNameHash == AnimatorNameDefine.LeidianAttack1 || shortNameHash == AnimatorNameDefine.LeidianAttack2)
            {
                if (RoleController.Instance != null)
                {
                    RoleController.Instance.isAttacking = false;
                }

                // Leidian2 sets Attack2, which ends the Pegtop combo, so it resets immediately.
                if (attackState == AttackState.Attack2)
                {
                    ResetAttackState();
                }
                else if (attackState != AttackState.NoneAttack)
                {
                    Invoke("ResetAttackState", 0.5f);
                }
            }
        }

        /// <summary>
        /// Animator.speed scales every layer and stays set until changed again.
        /// </summary>
        public void SetSpeed(float speed)
        {
            anim.speed = speed;
        }

        /// <summary>
        /// Counts time down by deltaTime once per frame, then sets the float. A time of 0 or less
        /// sets it on the first step.
        /// </summary>
        IEnumerator ResetFloatValue(string key, float value, float time)
        {
            while (time > 0)
            {
                time -= Time.deltaTime;
                yield return 0;
            }
            anim.SetFloat(key, value);
        }

        IEnumerator ResetBoolValue(string key, bool value, float time)
        {
            while (time > 0)
            {
                time -= Time.deltaTime;
                yield return 0;
            }
            anim.SetBool(key, value);
        }
    }

    /// <summary>
    /// Hashes are computed once and compared with AnimatorStateInfo.shortNameHash, so state names
    /// in the controller must match these strings exactly.
    /// </summary>
    public class AnimatorNameDefine
    {
        public static readonly int RunState = Animator.StringToHash("Run");            // 执行跑动状态
        public static readonly int Attack1State = Animator.StringToHash("Attack1");
        public static readonly int Attack2State = Animator.StringToHash("Attack2");
        public static readonly int Attack3State = Animator.StringToHash("Attack3");

        public static readonly int LeidianAttack1 = Animator.StringToHash("LeidianAttack");
        public static readonly int LeidianAttack2 = Animator.StringToHash("LeidianAttack2");
    }
}
