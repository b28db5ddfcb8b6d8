/*
 * Scene-level controller for a run. Awake sets the static Instance and initialises the data
 * singletons. Start initialises the scene controllers, ensures HpController and MpController exist
 * on this object, subscribes to the role's HP and MP events and starts the run. Keyboard input and
 * UI calls go through the same public methods, which forward to RoleController, PartnerController
 * and the special-space singletons. Pause and win flags live on GameInfo, where HpController and
 * OnApplicationFocus read them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SolbeTro
{
    public class GameController : MonoBehaviour
    {

        public static GameController Instance;

        /// <summary>
        /// Awake runs before any Start in the scene, so GameInfo and the models are ready when the
        /// controllers in Start read them.
        /// </summary>
        void Awake()
        {
            Instance = this;
            QualitySetting.Init();
            // GameInfo.Init builds RoleInfo, which Start subscribes to further down.
            GameInfo.Instance.Init();
            ObstacleModel.Instance.Init();
            CollectionPropModel.Instance.Init();
        }

        void Start()
        {
            EnvironmentControllor.Instance.Init();
            GameUIControl.Instance.Init();
            RoleController.Instance.Init();
            PartnerController.Instance.Init();
            // On an active object, AddComponent runs the new component's Awake at once, which sets
            // HpController.Instance before the Init call below.
            if (transform.GetComponent<HpController>() == null)
            {
                gameObject.AddComponent<HpController>();
            }
            HpController.Instance.Init();
            if (transform.GetComponent<MpController>() == null)
            {
                gameObject.AddComponent<MpController>();
            }
            MpController.Instance.Init();

            // Any exception from the guide controller's Init is caught and only logged, so section
            // setup and the run start still happen.
            try
            {
                RunGuideController.Instance.Init();
            }
            catch
            {
                Debug.Log("未初化新手教程");
            }
            SectionMgr.Instance.Init();
            // The handlers are attached before StartGameFromLoading, so they are in place when the
            // run starts.
            GameInfo.Instance.RoleInfo.RoleHpChangeEvent += HPChange;
            GameInfo.Instance.RoleInfo.RoleMpChangeEvent += MpChange;
            StartGameFromLoading();


        }
        void Update() {
            // The else-if chain handles at most one branch per frame, with Space first: an A
            // pressed in the same frame as a Space press or release goes unnoticed. Space both
            // jumps and starts gliding, and its release stops gliding.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Jump();
                TouchGliding(true);
            }
            else if (Input.GetKeyUp(KeyCode.Space))
            {
                TouchGliding(false);
            }
            else if (Input.GetKeyDown(KeyCode.A))
            {
                Attack();
            }
            else if (Input.GetKeyDown(KeyCode.X))
            {
                PlaySkill();
            }
            else if (Input.GetKeyDown(KeyCode.C))
            {
                EnterRewardSpace();
            }
            else if (Input.GetKeyDown(KeyCode.B))
            {
                EnterBossSpace();
            }
        }

        #region 操作

        public void Jump()
        {
            RoleController.Instance.Jump();
        }

        public void Attack()
        {
            RoleController.Instance.Attack();
        }

        public void TouchGliding(bool isTrue)
        {
            RoleController.Instance.roleGlidingController.Gliding(isTrue);
        }

        public void PlaySkill()
        {
            PartnerController.Instance.CheckPegtopSkill();
        }
        #endregion

        /// <summary>
        ///失去焦点时候发生
        /// </summary>
        /// <param name="focusStatus"></param>
        private void OnApplicationFocus(bool focusStatus)
        {
            // Focus changes are ignored until the run has started and while it is paused or won.
            // Losing focus then opens the menu and pauses, while regaining focus resumes nothing.
            if(!RoleController.Instance.isStartRun||GameInfo.Instance.IsPause
                || GameInfo.Instance.IsWin)//只有游戏开始后才会有暂停
            {
                return;
            }
            if (focusStatus == false)
            {
                GameUIControl.Instance.showMenu();
                PauseGame();
            }
        }       

        /// <summary>
        /// 游戏开始
        /// </summary>
        public void StartGameFromLoading()
        {
            // Reports a start event only for common and overLess fights; other fight types go
            // straight to Born.
            if (GlobalVarMgr.CurFightType == FightType.common)
            {
                InfoCollectEvent.StartLevel(GlobalVarMgr.CurLevel);
            }
            else if(GlobalVarMgr.CurFightType==FightType.overLess)
            {
                InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Endless_Enter);
            }
            RoleController.Instance.Born();
        }

        /// <summary>
        /// 暂停游戏
        /// </summary>
        public void PauseGame(bool includeMusic=true)
        {
            // With includeMusic false the music keeps playing. Setting IsPause raises GameInfo's
            // pause event and stops HP and MP changes in their controllers.
            if (includeMusic)
            {
                AudioManger.Instance.PauseMusic();
            }
            GameInfo.Instance.IsPause = true;
            RoleController.Instance.PauseGame();
        }

        /// <summary>
        /// 恢复游戏
        /// </summary>
        public void ResumeGame()
        {
            // Unpauses the music unconditionally, even after PauseGame(false).
            AudioManger.Instance.UnpauseMusic();
            GameInfo.Instance.IsPause = false;
            RoleController.Instance.ResumeGame();

        }

        //重生
        public void Reborn()
        {
            RoleController.Instance.roleSkill.PlayHongHuang(false);
            RoleController.Instance.Reborn(false);
            // HPChange unsubscribes itself once HP reaches zero, so it is attached again here to
            // catch the next death.
            GameInfo.Instance.RoleInfo.RoleHpChangeEvent += HPChange;
        }

        /// <summary>
        /// 死亡
        /// </summary>
        /// <param name="isBeikengDeath"></param>
        public void Die(bool isBeikengDeath=false)
        {
            RoleController.Instance.animatorManager.IsDead = true;

            RoleController.Instance.Die();
            // With isBeikengDeath true the role still dies, but the death panel is skipped.
            if(!isBeikengDeath)
            {
                GameUIControl.Instance.showDeathPanel();
            }
           
        }

        private void HPChange(float hp)
        {
            if(hp<=0)
            {
                RoleController.Instance.isDying = true;
                // Unsubscribing stops repeats, because HpController keeps calling LoseHp while
                // unpaused and the clamped zero raises the event every fixed step.
                GameInfo.Instance.RoleInfo.RoleHpChangeEvent -= HPChange;
            }
        }

        /// <summary>
        /// 胜利
        /// </summary>
        public void Win()
        {
            // IsWin makes OnApplicationFocus ignore focus loss, and the awake hold stops HP drain
            // while the win effect plays.
            GameInfo.Instance.IsWin = true;
            AudioManger.Instance.PlaySound(AudioManger.SoundName.UI_Win);
            HpController.Instance.SetAwakeHold(true);
            // Invoke uses scaled time and finds the method by name, so renaming DelayShowWinUI
            // breaks this call.
            Invoke("DelayShowWinUI", 1.8f);
            // Subtracting (0, 1.68, -3.9) places the effect 1.68 below the camera and 3.9 further
            // along z.
            RunscenePSMgr.Instance.PlayItemEffect(CameraFollow.instace.transform.position - new Vector3(0, 1.68f, -3.9f), "GuangKaWangCheng", 0, noAddTime: false);
        }
        void DelayShowWinUI()
        {
            GameUIControl.Instance.showResultWinPanel();
        }

        /// <summary>
        /// 失败
        /// </summary>
        public void Lose()
        {
            GameUIControl.Instance.showResultLosePanel();
        }

        /// <summary>
        /// 重新开始游戏
        /// </summary>
        public void RestartGame()
        {
            Debug.Log("重新（重头）开始游戏");
        }

        public void UseMagnet()
        {
            RoleController.Instance.Magnet(5.0f, MagnetCheck.MagnetColliderType.Large, true);
        }

        public void UseShieldCheck()
        {
            // One shield is spent only when stock is above zero and no one-time shield is active.
            // The PropCheck.Shield setter stores the new count and raises ShieldChangeEvent.
            if (GameInfo.Instance.PropCheck.Shield > 0&&!RoleController.Instance.isOneceShield)
            {
                RoleController.Instance.OneceShield();
                GameInfo.Instance.PropCheck.Shield -= 1;
            }
        }

        #region Boss
        public void EnterBossSpace()
        {
            // Each Enter method plays the enter sound and hides the game UI, and the matching Exit
            // shows the UI again without a sound. Update reaches the boss and reward spaces
            // through B and C.
            SpecialSpaceBase<BossSpace>.Instance.EnterSpace();
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_EnterSpace);
            GameUIControl.Instance.ShowGameUI(false);
        }

        public void ExitBossSpace()
        {
            SpecialSpaceBase<BossSpace>.Instance.ExitSpace();
            GameUIControl.Instance.ShowGameUI(true);
        }


        #endregion

        #region Enlarge
        public void EnterEnlargeSpace()
        {
            SpecialSpaceBase<EnlargeSpace>.Instance.EnterSpace();
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_EnterSpace);
            GameUIControl.Instance.ShowGameUI(false);
        }

        public void ExitEnlargeSpace()
        {
            SpecialSpaceBase<EnlargeSpace>.Instance.ExitSpace();
            GameUIControl.Instance.ShowGameUI(true);
        }

        #endregion

        #region Reward
        public void EnterRewardSpace()
        {
            SpecialSpaceBase<RewardSpace>.Instance.EnterSpace();
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_EnterSpace);
            GameUIControl.Instance.ShowGameUI(false);
        }

        public void ExitReardSpace()
        {
            SpecialSpaceBase<RewardSpace>.Instance.ExitSpace();
            GameUIControl.Instance.ShowGameUI(true);
        }
        #endregion

        private void MpChange(float mp)
        {
            if (mp <= 0)
            {
                // Clearing IsGliding lets MpController switch to regenerating on its next step.
                RoleController.Instance.roleGlidingController.IsGliding = false;
                RoleController.Instance.roleGlidingController.Gliding(false);
            }
        }

    }
}
