/*
 * Acts as the in-game UI hub: Awake publishes the component as a static Instance, and Init must
 * run before any other call, because it finds every panel under the "GameUI" child by path,
 * initializes the game panel and hides all overlay panels. Result and overlay calls are forwarded
 * to their own panels, and SwitchToShowResult picks which result screen to open from the current
 * fight type. HUD calls such as scores, boss health, countdowns and guides pass straight through
 * to PanelGameControl. GuideDeathControl, in the same file, is a highlight overlay that the death
 * panel uses to point at its revive button.
 */
using UnityEngine;
using System.Collections;
using System;

namespace SolbeTro
{
    public class GameUIControl : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it refers to the most recently awakened instance;
        /// PanelDeathControl and PanelEndlessControl reach the UI through it.
        /// </summary>
        public static GameUIControl Instance;

        public GameUIInfo info = new GameUIInfo();

        /// <summary>
        /// Backing field for IsGuide; write it through the property so the game panel's guide state
        /// changes with it.
        /// </summary>
        private bool isGuide = false;

        private GameObject gameGO;
        private PanelGameControl scPanelGameControl;
        private PanelMenuControl scPanelMenuControl;
        public PanelDeathControl scPanelDeathControl;
        private PanelResultLoseControl scPanelResultLoseControl;
        private PanelResultWinControl scPanelResultWinControl;
        private PanelEndlessControl scPanelEndlessControl;
        private PanelFindGemControl scPanelFindGemControl;
        public PanelRewardControl scPanelRewardControl;
        public GameUIGiftControl scGameUIGiftControl;
        public TipMono tipMono;
        private void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            // Every path is relative to this transform; if a child is missing, Find returns null
            // and the chained call throws, which stops Init before the remaining panels are set.
            gameGO = transform.Find("GameUI/Game").gameObject;
            scPanelGameControl = transform.Find("GameUI/Game").GetComponent<PanelGameControl>();
            scPanelMenuControl = transform.Find("GameUI/MenuPanel").GetComponent<PanelMenuControl>();
            scPanelDeathControl = transform.Find("GameUI/DeathPanel").GetComponent<PanelDeathControl>();
            scPanelResultLoseControl = transform.Find("GameUI/ResultLosePanel").GetComponent<PanelResultLoseControl>();
            scPanelResultWinControl = transform.Find("GameUI/ResultWinPanel").GetComponent<PanelResultWinControl>();
            scPanelEndlessControl = transform.Find("GameUI/ResultEndlessPanel").GetComponent<PanelEndlessControl>();
            scPanelFindGemControl = transform.Find("GameUI/ResultXunBaoPanel").GetComponent<PanelFindGemControl>();
            scPanelRewardControl = transform.Find("GameUI/RewardPanel").GetComponent<PanelRewardControl>();
            tipMono = transform.Find("GameUI/TipMono").GetComponent<TipMono>();
            scGameUIGiftControl = transform.Find("GiftPack").GetComponent<GameUIGiftControl>();
            // The gift component is added at runtime when the GiftPack prefab lacks it, so
            // scGameUIGiftControl is set after Init as long as the GiftPack child exists.
            if (scGameUIGiftControl == null)
            {
                scGameUIGiftControl = transform.Find("GiftPack").gameObject.AddComponent<GameUIGiftControl>();
            }
            // The game panel is initialized first and is the only panel left as it is;
            // CreateAllPanel then hides every other overlay.
            scPanelGameControl.Init();
            CreateAllPanel();
            // Clears the global IsWinBack flag on every Init.
            GlobalVarMgr.IsWinBack = false;
        }

        /// <summary>
        /// Nothing is instantiated here; each overlay already exists in the hierarchy and is only
        /// deactivated, so every panel starts hidden until its show method is called.
        /// </summary>
        private void CreateAllPanel()
        {
            scPanelMenuControl.gameObject.SetActive(false);
            scPanelDeathControl.gameObject.SetActive(false);
            scPanelResultLoseControl.gameObject.SetActive(false);
            scPanelResultWinControl.gameObject.SetActive(false);
            scPanelEndlessControl.gameObject.SetActive(false);
            scPanelFindGemControl.gameObject.SetActive(false);
            scPanelRewardControl.gameObject.SetActive(false);
        }

        /// <summary>
        /// Both arguments go unchanged to the gift component; PanelEndlessControl uses id 5 when
        /// the player's level changes.
        /// </summary>
        public void ShowGift(int giftId, bool pauseGame = false)
        {
            scGameUIGiftControl.Show(giftId, pauseGame);
        }
        IEnumerator RepeatShowPerfect()
        {
            int i = 0;
            while (true)
            {
                ShowPerfect(9, 100);
                yield return new WaitForSeconds(3);
            }
        }
        /// <summary>
        /// 显示菜单panel
        /// </summary>
        /// <param name="isShow"></param>
        public void showMenu(bool isShow = true)
        {
            scPanelMenuControl.Show(isShow);
        }

        public void showDeathPanel(bool isShow = true)
        {
            scPanelDeathControl.Show(isShow);
        }

        /// <summary>
        /// The fight type decides which result screen follows death: endless (overLess) logs an
        /// Endless_Exit event before opening the endless panel, findGem opens the treasure result
        /// panel, and common or any other type falls back to the lose panel.
        /// </summary>
        public void SwitchToShowResult()
        {
            switch (GlobalVarMgr.CurFightType)
            {
                case FightType.common:
                    showResultLosePanel(true);
                    break;
                case FightType.overLess:
                    InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Endless_Exit);
                    showResultWuJingPanel(true);
                    break;
                case FightType.findGem:
                    showResultXunBaoPanel(true);
                    break;
                default:
                    showResultLosePanel(true);
                    break;
            }
        }

        /// <summary>
        /// The level-fail event is logged on every call, even when isShow is false, so hiding the
        /// panel through this method still records a failure for GlobalVarMgr.CurLevel.
        /// </summary>
        public void showResultLosePanel(bool isShow = true)
        {
            InfoCollectEvent.FailLevel(GlobalVarMgr.CurLevel);
            scPanelResultLoseControl.Show(isShow);
        }


        /// <summary>
        /// As with the lose panel, FinishLevel is logged for the current level whatever isShow is.
        /// </summary>
        public void showResultWinPanel(bool isShow = true)
        {
            InfoCollectEvent.FinishLevel(GlobalVarMgr.CurLevel);
            scPanelResultWinControl.Show(isShow);
        }

        public void showResultWuJingPanel(bool isShow)
        {
            scPanelEndlessControl.Show(isShow);
        }

        public void showResultXunBaoPanel(bool isShow)
        {
            scPanelFindGemControl.Show(isShow);
        }

        public void showRewardPanel(bool isShow)
        {
            scPanelRewardControl.Show(isShow);
        }


        /// <summary>
        /// From here down to UpdateRoleSkillCD, each method is a thin pass-through to the in-game
        /// panel and depends on Init having set scPanelGameControl.
        /// </summary>
        public void Speak(int attNum)
        {
            scPanelGameControl.Speak(attNum);
        }

        //显示连击
        public void ShowPerfect(int num, int score)
        {
            scPanelGameControl.ShowPerfect(num, score);
        }
        public void ShowScoreAndCoin(int numScore, int numCoin)
        {
            scPanelGameControl.ShowScoreAndCoin(numScore, numCoin);
        }

        public void ShowMissionTips()
        {
            scPanelGameControl.ShowMissionTips();
        }

        public void ShowGameUI(bool isShow)
        {
            scPanelGameControl.ShowGameUI(isShow);
        }

        /// <summary>
        /// Optional arguments keep their defaults through the forward: zero time, zero delay, no
        /// callback and no prop skill.
        /// </summary>
        public void ShowBossUI(bool isShow, float time = 0, float delayTime = 0, Action action = null, bool showPropSkill = false)
        {
            scPanelGameControl.ShowBossUI(isShow, time, delayTime, action, showPropSkill);
        }

        public void ShowBossHp(bool isShow, int hp, int life)
        {
            scPanelGameControl.ShowBossHp(isShow, hp, life);
        }

        public void SetBossHp(int nowHp)
        {
            scPanelGameControl.SetBossHp(nowHp);
        }

        public void StopBossCountDown(bool isStop)
        {
            scPanelGameControl.StopBossCountDown(isStop);
        }

        public void AddDuration(int id, float time)
        {
            scPanelGameControl.AddDuration(id, time);
        }

        // 底部的倒计时,countTime是从圆环的百分之几开始倒计时,waitTime是等待多久后开始倒计时
        public void ShowCountDown(float countTime, float waitTime, bool isShow = true, GameObject node = null, Action action = null)
        {
            scPanelGameControl.ShowCountDown(countTime, waitTime, isShow, node, action);
        }

        public void ShowRoleSkill(bool isShow)
        {
            scPanelGameControl.ShowRoleSkill(isShow);
        }

        public void UpdateRoleSkillCD(float pre)
        {
            scPanelGameControl.UpdateRoleSkillCD(pre);
        }

        /// <summary>
        /// The setter passes the negated value to the game panel, so IsGuide = true calls
        /// GuideActive(false) and IsGuide = false calls GuideActive(true).
        /// </summary>
        public bool IsGuide
        {
            get
            {
                return isGuide;
            }
            set
            {
                isGuide = value;
                scPanelGameControl.GuideActive(!IsGuide);
            }
        }

        public void ShowGuide(GuideType type)
        {
            scPanelGameControl.ShowGuide(type);
        }
    }

    /// <summary>
    /// Overlay that darkens the screen around a target object; Awake reuses an existing
    /// HighlightMask or adds one, so Show can use scHighlightMask without a null check.
    /// </summary>
    public class GuideDeathControl : MonoBehaviour
    {
        private HighlightMask scHighlightMask;
        private void Awake()
        {
            scHighlightMask = transform.GetComponent<HighlightMask>();
            if (scHighlightMask == null)
            {
                scHighlightMask = transform.gameObject.AddComponent<HighlightMask>();
            }
        }

        /// <summary>
        /// Showing activates the overlay and passes the target go and this overlay's own GameObject
        /// to SetMaskOld; hiding only deactivates it and leaves the mask settings unchanged.
        /// </summary>
        public void Show(bool isShow, GameObject go = null)
        {
            transform.gameObject.SetActive(isShow);
            if (isShow)
            {
                scHighlightMask.SetMaskOld(go, null, transform.gameObject, true, 1, true, string.Empty);
            }
        }


    }
}
