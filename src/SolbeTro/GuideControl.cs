/*
 * Runs a step-by-step tutorial that points a guide hand, timed tip panels and feature-unlock
 * panels at parts of the main and level-select screens. Each frame Update checks the persisted
 * done flag, the IsGuiding latch and CanGuide, then MainLogic or SelectLogic picks a step from
 * which levels are passed and what the player owns. ShowGuide records the step in nowGuide and
 * shows it. Tween timers in ShowUITips and ShowOpenPanel, or taps that HighlightMask reports to
 * TouchEvent, then call ShowGuide with the next step. A chain ends either by clearing IsGuiding,
 * which lets Update pick the next step, or by GuideOver, which saves the done flag.
 */
using System.Collections;
using System.Collections.Generic;
using CustomET;
using DG.Tweening;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    /// <summary>
    /// Reached through the static Instance. Awake needs a GameObject named Canvas with the MainUI,
    /// SelectLevelUI and Guide children at the paths it looks up, or the chained lookups throw.
    /// </summary>
    public class GuideControl : MonoBehaviour
    {
        /// <summary>
        /// Steps are grouped by feature. Transitions come from explicit calls in ShowGuide,
        /// TouchEvent and the timer callbacks, not from enum order. Null is the default value, so
        /// nowGuide starts as Null.
        /// </summary>
        public enum GuideState
        {
            Null,

            openDress,
            HandMoveToDressEnter,
            EnterDressUI,
            DressUITips2,
            Fight,

            openPartner,
            PartnerUITips,
            HandMoveToPartnerEnter,
            EnterPartnerUI,
            UnlockPartner,

            openSkate,
            SkateUITips,
            HandMoveToSkateEnter,
            EnterSkateUI,
            ChooseSkate,

            HandMoveToAchievementEnter,
            EnterAchievement,
            chooseAchievement,
            chooseAward,

            NewRole,

            SelectGiftUITips,
            chooseGift,
            chooseSure,

            newDressUITips,
            ShowDressUI,
            chooseHand,
            chooseItem,
            chooseDress,

            openWorldWindow,
            WorldWindowUITips,
            HandMoveToWorldWindowEnter,
            EnterWorldWindowUI,
            judge,
            chooseWorldWindowItem,
            chooseFirstDressItem,
            chooseWorldWindowButton,
            ExploreUITips2,
            Over,
        }

        /// <summary>
        /// When true, the next Update deactivates this object, which stops all guiding from Update.
        /// </summary>
        public bool GuideClose; //判断引导是否开启
        /// <summary>
        /// Cached copy of the persisted flag, set in Start and in GuideOver.
        /// </summary>
        private bool isGuideOver;
        /// <summary>
        /// Latch that is true while a step is on screen, so Update stops calling Show. TouchEvent
        /// clears it at the end of a chain or when a go button is tapped.
        /// </summary>
        private bool isGuiding;

        private GuideNewRoleUI scGuideNewRoleUI;
        /// <summary>
        /// Assigned in Awake; the last instance to wake is the one kept.
        /// </summary>
        public static GuideControl Instance;
        public HighlightMask scHighlightMask; //遮罩的脚本
        private GuideBase scGuide; //之前的引导脚本

        /// <summary>
        /// Set when the confirm tap in the gift step leaves the gift pack showing. SelectLogic
        /// consumes it once to start the dress-gift steps.
        /// </summary>
        private bool isGiftShowBack; //判断回去是否显示礼包
        /// <summary>
        /// Timer tween of the tip on screen. Tapping the tip completes it early, and
        /// OnCompleteUITips clears it.
        /// </summary>
        private Tween tweenShowUI;
        /// <summary>
        /// Stops a second tap from completing the same tip again. It is reset each time a tip is
        /// shown.
        /// </summary>
        private bool isTouchTips;

        //新手指引
        private GuideState nowGuide; // 判断当前状态
        private GameObject goOpenPanel; //功能开启的面板
        private Image imgOpen; //功能开启显示的图片
        private Image imgOpenTop;
        private Text textOpen; //功能开启的说明

        /// <summary>
        /// Compared by reference in TouchEvent; a tap on it ends the current guiding whatever the
        /// step.
        /// </summary>
        private GameObject mainUIButton; //主场景中出战的按钮
        private GameObject selectUIButon; // 选择关卡中出战的按钮
        // 服饰引导
        public GameObject dressBtnOpen; //服饰开启按钮
        public GameObject dressBtnDress; //服饰中穿戴按钮

        //伙伴引导
        private Image imgGold; //金币的图片
        public GameObject partnerContent; //随机伙伴的Content

        public GameObject skateContent; //滑板的content

        // 成就引导
        public GameObject achievementContent; //成就的Content
        /// <summary>
        /// Cleared when the partner gold animation ends and set again when the unlock tap is
        /// handled.
        /// </summary>
        public bool gemSaveOpen = true;
        /// <summary>
        /// Starts true, so taps on the unlock image are ignored until DoGuideAnimation has finished
        /// and cleared it.
        /// </summary>
        private bool isBuyPartner = true; 
        /// <summary>
        /// The get button highlighted in chooseAchievement. TouchEvent advances only on a tap on
        /// this exact object.
        /// </summary>
        private GameObject goGet;
        public GameObject achievementAward;

        //单次特惠礼包引导
        public GameObject selectGift;
        public GameObject goSure;

        //送衣服引导
        public GameObject goHand;
        public GameObject dressContent;
        private GameObject go13403;
        /// <summary>
        /// Set by the scan in chooseItem. TouchEvent advances only when the tapped object is this
        /// one.
        /// </summary>
        private GameObject goDressItem;
        private GameObject goBtnDress;

        //世界之窗引导
        public GameObject worldWindowItem1;
        public GameObject worldWindowItem2;
        public GameObject worldWindowItem3;
        public GameObject worldWindowContent;
        public GameObject buttonExplore;

        /// <summary>
        /// Holds tip panels UITips1 to UITips9 at indices 0 to 8. The int passed to ShowUITips is
        /// this zero-based index, so ShowUITips(8) shows UITips9.
        /// </summary>
        private List<GameObject> listUITips;



        /// <summary>
        /// Caches every scene object by fixed path. It also hooks TouchTips to each tip's click, so
        /// a tap on any tip can end that tip's timer early.
        /// </summary>
        void Awake()
        {
            Instance = this;
            GameObject goCanvas = GameObject.Find("Canvas");

            mainUIButton = goCanvas.transform.Find("MainUI/Main/RightPanel/btngo").gameObject;
            selectUIButon = goCanvas.transform.Find("SelectLevelUI/SelectLevel/RightPanel/Bottom/ToGo").gameObject;
            Transform guideTran = goCanvas.transform.Find("Guide");
            scGuideNewRoleUI=goCanvas.transform.Find("Guide/NewRoleUI").GetComponent<GuideNewRoleUI>();

            listUITips = new List<GameObject>();
            listUITips.Add(guideTran.Find("UITips1").gameObject);
            listUITips.Add(guideTran.Find("UITips2").gameObject);
            listUITips.Add(guideTran.Find("UITips3").gameObject);
            listUITips.Add(guideTran.Find("UITips4").gameObject);
            listUITips.Add(guideTran.Find("UITips5").gameObject);
            listUITips.Add(guideTran.Find("UITips6").gameObject);
            listUITips.Add(guideTran.Find("UITips7").gameObject);
            listUITips.Add(guideTran.Find("UITips8").gameObject);
            listUITips.Add(guideTran.Find("UITips9").gameObject);
            // Each of the nine tips gets the same TouchTips handler, which acts on whichever tip
            // tween is current.
            for (int i = 0, len = listUITips.Count; i < len; i++)
            {
                EventTriggerListener.Get(listUITips[i]).onClick += TouchTips;
            }


            goOpenPanel = guideTran.FindChild("OpenPanel").gameObject;
            imgOpen = goOpenPanel.transform.FindChild("Image").GetComponent<Image>();
            imgOpenTop = goOpenPanel.transform.FindChild("Top/Image").GetComponent<Image>();
            textOpen = goOpenPanel.transform.FindChild("Top/Text").GetComponent<Text>();
            goOpenPanel.SetActive(false);
            // Reuses a HighlightMask already on this object or adds one, so scHighlightMask is set
            // for Start and every later call.
            scHighlightMask = transform.gameObject.GetComponent<HighlightMask>();
            if (scHighlightMask == null)
            {
                scHighlightMask = transform.gameObject.AddComponent<HighlightMask>();
            }

            // 伙伴
            imgGold = guideTran.Find("ImageGold").GetComponent<Image>();
        }

        // Use this for initialization
        void Start()
        {
            // Any stored value other than 0 counts as finished; for example "1" gives true and "0"
            // gives false.
            IsGuideOver = (Singleton<DBMgr>.Instance.GetGameInfo("IsGuideOver").ToInt() == 0) ? false : true;
            // Taps on highlighted targets reach TouchEvent only from here on; OnDisable removes
            // the handler.
            scHighlightMask.TouchButtonEvent += TouchEvent;
        }

        private void OnDisable()
        {
            scHighlightMask.TouchButtonEvent -= TouchEvent;
        }

        private void TouchTips(GameObject go)
        {
            if (!isTouchTips)
            {
                isTouchTips = true;
                // Completing the tween runs its OnComplete at once. The tip hides and the next
                // step starts without waiting out the two seconds.
                tweenShowUI.Complete();
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Checked before everything else, so a closed guide never reaches the state checks
            // below.
            if (GuideClose) // "关闭引导"
            {
                transform.gameObject.SetActive(false);
                return;
            }
            // A step on screen, a finished tutorial or a false canGuide leaves this frame idle.
            // Otherwise a step is chosen again every frame until one sets IsGuiding.
            if (IsGuideOver || IsGuiding || MonoSingletonBase<CanGuide>.Instance.canGuide == false)
            {
                return;
            }
            Show(true);
        }

        /// <summary>
        /// Only true does anything. The current page name decides between the main-page and
        /// level-select rules, and any other page shows nothing.
        /// </summary>
        public void Show(bool isShow)
        {
            if (isShow)
            {
                if (MonoSingletonBase<ContextMgr>.Instance.UI.Page == "MainUI") // 判断主界面入口
                {
                    MainLogic();
                }
                else if (MonoSingletonBase<ContextMgr>.Instance.UI.Page == "SelectLevelUI") // 判断选择关卡界面入口
                {
                    SelectLogic();
                }
            }
        }

        /// <summary>
        /// Picks a step from the lowest level not yet passed. Branches that only point the hand at
        /// the go button set IsGuiding themselves because they bypass ShowGuide. Example: with
        /// levels 1 and 2 passed, level 3 not passed and no first partner, the openPartner chain
        /// starts.
        /// </summary>
        private void MainLogic()
        {
            // Before level 1 is passed, the only guidance is the hand on the main go button.
            if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(1)) // 玩家未通关关卡1
            {
                scHighlightMask.ShowGuideHand(mainUIButton, HighlightMask.ShowType.MiddlePosToPos, true);
                IsGuiding = true;
            }
            else if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(2))
            {
                // HaveDress looks for item id 11101 among the current role's worn items. The dress
                // chain runs only while that item is not worn.
                if (!HaveDress()) //判断是否有服饰
                {
                    ShowGuide(GuideState.openDress);
                }
                else //有服饰继续引导
                {
                    scHighlightMask.ShowGuideHand(mainUIButton, HighlightMask.ShowType.MiddlePosToPos, true);
                    IsGuiding = true;
                }
            }
            else if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(3)) // 如果没通过第三关
            {
                // The partner chain runs only while HasFirstPartner is false; after that, only the
                // go button is pointed at.
                if (!Singleton<PartnerModel>.Instance.HasFirstPartner()) // 判断没有随机伙伴
                {
                    ShowGuide(GuideState.openPartner);
                }
                else // 如果有随机伙伴
                {
                    scHighlightMask.ShowGuideHand(mainUIButton, HighlightMask.ShowType.Nomal, false);
                    IsGuiding = true;
                }
            }
            else if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(4))
            {
                if (!Singleton<SkateModel>.Instance.HasFirstSkate()) // 如果玩家没有滑板
                {
                    ShowGuide(GuideState.openSkate);
                }
                else
                {
                    // The achievement chain runs until this stored flag reads true. Until then it
                    // takes priority over the go button.
                    if (!Singleton<DBMgr>.Instance.GetGameInfo("EveryDaySpecailTaskActivityAwardsGetted")
                        .ToBool())
                    {
                        ShowGuide(GuideState.HandMoveToAchievementEnter);
                    }
                    else
                    {
                        scHighlightMask.ShowGuideHand(mainUIButton, HighlightMask.ShowType.Nomal, false);
                        IsGuiding = true;
                    }
                }
            }
            else if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(5))
            {

            }
            else if (Singleton<SelectLevelModel>.Instance.IsPassLevel(5) &&
                     !Singleton<SelectLevelModel>.Instance.IsPassLevel(6))
            {
                // Only a level type of 3 or more is handled on the main page. Lower values are
                // handled in SelectLogic.
                if (Singleton<SelectLevelModel>.Instance.GetLevelType(5) >= 3)
                {
                    // 只有主线1的第一章开启
                    if (Singleton<SelectLevelModel>.Instance.CurPart == 1 &&
                        Singleton<DBMgr>.Instance.GetPublicInfoDict("PartAwardsState")[1].ToInt() == 1)
                    {
                        scHighlightMask.ShowGuideHand(mainUIButton, HighlightMask.ShowType.Nomal, true);
                        IsGuiding = true;
                    }
                    else
                    {
                        // The world window chain starts only when nothing is being explored;
                        // otherwise the hand points at the go button.
                        if (!Singleton<WorldWindowModel>.Instance.HasExploring())
                        {
                            ShowGuide(GuideState.openWorldWindow);
                        }
                        else
                        {
                            scHighlightMask.ShowGuideHand(mainUIButton, HighlightMask.ShowType.Nomal, false);
                            IsGuiding = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same level-driven rules as MainLogic, but for the level-select page, pointing at its
        /// ToGo button.
        /// </summary>
        private void SelectLogic()
        {
            if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(4))
            {
                scHighlightMask.ShowGuideHand(selectUIButon, HighlightMask.ShowType.Nomal, false);
                IsGuiding = true;
            }
            else if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(5))
            {
                scHighlightMask.ShowGuideHand(selectUIButon, HighlightMask.ShowType.Nomal, false);
                IsGuiding = true;
            }
            else if (Singleton<SelectLevelModel>.Instance.IsPassLevel(5) &&
                     !Singleton<SelectLevelModel>.Instance.IsPassLevel(6))
            {
                // For a level type below 3, RoleList must have at least five entries. A level
                // under 5 on entry 4 opens NewRole; otherwise level 5 is selected before the hand
                // points at ToGo.
                if (Singleton<SelectLevelModel>.Instance.GetLevelType(5) < 3) 
                {
                    if (Singleton<RoleModel>.Instance.RoleList[4].Level < 5)
                    {
                        ShowGuide(GuideState.NewRole);
                    }
                    else
                    {
                        Singleton<SelectLevelModel>.Instance.SetCurLevel(5);
                        scHighlightMask.ShowGuideHand(selectUIButon, HighlightMask.ShowType.Nomal, true);
                        IsGuiding = true;
                    }

                }
                else
                {
                    //只有第一章才有礼包
                    if (MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurPart.Id == 1 &&
                        MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurPart.awardsState == 1)
                    {
                        // The gift tips take priority. The return skips the checks below, so
                        // isGiftShowBack is left for a later frame.
                        ShowGuide(GuideState.SelectGiftUITips);
                        return;
                    }
                    // Set only by the chooseSure tap when the gift pack shows. It is cleared here
                    // so the dress-gift chain starts once.
                    if (isGiftShowBack)
                    {
                        isGiftShowBack = false;
                       ShowGuide(GuideState.newDressUITips);
                    }
                    else
                    {
                        // With nothing exploring and no flag set, nothing is shown and IsGuiding
                        // stays false, so this branch runs again next frame.
                        if (Singleton<WorldWindowModel>.Instance.HasExploring())
                        {
                            scHighlightMask.ShowGuideHand(selectUIButon, HighlightMask.ShowType.Nomal, false);
                            IsGuiding = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the current mask and points the hand back at the ToGo button. IsGuiding is left
        /// unchanged.
        /// </summary>
        public void StateChangeEvent() // 阵营界面回调
        {
           scHighlightMask.RemoveMask();
            scHighlightMask.ShowGuideHand(selectUIButon, HighlightMask.ShowType.Nomal, false);
        }

        /// <summary>
        /// Records the step in nowGuide, then shows it. Several cases call ShowGuide again right
        /// away, so nowGuide ends as the deepest step reached. For example, EnterAchievement with a
        /// stored EveryDayTaskActivity of 30 runs through chooseAchievement to chooseAward. Every
        /// path sets IsGuiding at the end, except judge when nothing is left to explore.
        /// </summary>
        public void ShowGuide(GuideState guideState)
        {
            nowGuide = guideState;
            switch (guideState)
            {
                case GuideState.Null:

                    break;
                // 服饰引导
                case GuideState.openDress:
                    MonoSingletonBase<MainSceneMgr>.Instance.SetInitCameraTran("DressUI");
                    ShowOpenPanel(1, GuideState.HandMoveToDressEnter);
                    break;
                case GuideState.HandMoveToDressEnter:
                    // The hand target is the screen point of a main-scene object. The object must
                    // exist at this path, or the position lookup throws.
                    Vector3 posMove = GameObject.Find("MainScene/MainSceneObj/DressUI").transform.position; // move-ui 的位置
                    Vector2 posMove2 = GameObjectExtendUtil.WorldToScenePoint(posMove);
                    scHighlightMask.ShowGuideHand(posMove2, HighlightMask.ShowType.MiddlePosToPos, true);
                    break;
                case GuideState.EnterDressUI:
                    MonoSingletonBase<UIManager>.Instance.SetPage("DressUI");
                    scHighlightMask.ShowGuideHand(dressBtnOpen, HighlightMask.ShowType.MiddlePosToPos, true, 0.8f);
                    break;
                case GuideState.DressUITips2:
                    // Index 8 is UITips9. When it times out or is tapped, Fight starts.
                    ShowUITips(8, GuideState.Fight);
                    break;
                case GuideState.Fight:
                    // Starts the fight directly instead of waiting for a tap. It loads part 0,
                    // makes Level2 of the select context the current level, then calls ToGo.
                    GlobalVarMgr.CurFightType = FightType.common;
                    MonoSingletonBase<ContextMgr>.Instance.SelectLevel.updatePart(0);
                    MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel =
                        MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level2;
                    MonoSingletonBase<ContextMgr>.Instance.SelectLevel.ToGo();
                    break;

                // 伙伴引导
                case GuideState.openPartner:
                    ShowOpenPanel(2, GuideState.PartnerUITips);
                    break;
                case GuideState.PartnerUITips:
                    MonoSingletonBase<MainSceneMgr>.Instance.SetInitCameraTran("PartnerUI");
                    ShowUITips(1, GuideState.HandMoveToPartnerEnter);
                    break;
                case GuideState.HandMoveToPartnerEnter:
                    Vector3 posPartenr = GameObject.Find("MainScene/MainSceneObj/PartnerUI").transform.position; // partner-ui 的位置
                    Vector2 posPartner2 = GameObjectExtendUtil.WorldToScenePoint(posPartenr);
                    scHighlightMask.ShowGuideHand(posPartner2, HighlightMask.ShowType.MiddlePosToPos, true);
                    break;
                case GuideState.EnterPartnerUI:
                    MonoSingletonBase<UIManager>.Instance.SetPage("PartnerUI");
                    // Tip index 2 (UITips3) appears after a 0.8 second wait through
                    // WaitToShowUITips, while the gold animation runs alongside it.
                    ShowUITips(2, GuideState.UnlockPartner, 0.8f);
                    GuideAnimation();
                    break;
                case GuideState.UnlockPartner:
                    // partnerContent needs at least one child; the first child holds the
                    // ImageUnlock target.
                    Transform goContentChild = partnerContent.transform.GetChild(0);
                    GameObject imgUnLcok = goContentChild.FindChildByName("ImageUnlock").gameObject;
                    Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
                    Vector2 pos;
                    // Converts the unlock image's position into a point local to the Canvas rect,
                    // and that point becomes the hand target.
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform,
                        imgUnLcok.transform.position, canvas.GetComponent<Camera>(), out pos);
                    scHighlightMask.ShowGuideHand(pos, HighlightMask.ShowType.MiddlePosToPos, true);
                    break;

                // 滑板引导
                case GuideState.openSkate:
                    ShowOpenPanel(3, GuideState.SkateUITips);
                    break;
                case GuideState.SkateUITips:
                    MonoSingletonBase<MainSceneMgr>.Instance.SetInitCameraTran("SkateUI");
                    ShowUITips(3, GuideState.HandMoveToSkateEnter);
                    break;
                case GuideState.HandMoveToSkateEnter:
                    Vector3 posSkate = GameObject.Find("MainScene/MainSceneObj/SkateUI").transform.position; // skate-ui 的位置
                    Vector2 posSkate2 = GameObjectExtendUtil.WorldToScenePoint(posSkate);
                    scHighlightMask.ShowGuideHand(posSkate2, HighlightMask.ShowType.MiddlePosToPos, true);
                    break;
                case GuideState.ChooseSkate:
                    // Picks the middle child by integer division. Five children give index 2, and
                    // four children also give index 2.
                    GameObject goSkate = skateContent.transform.GetChild(skateContent.transform.childCount/2).gameObject;
                    scHighlightMask.ShowGuideHand(goSkate, HighlightMask.ShowType.MiddlePosToPos, true, 0.8f);
                    break;
                // 成就引导
                case GuideState.HandMoveToAchievementEnter:
                    MonoSingletonBase<MainSceneMgr>.Instance.SetInitCameraTran("AchievementUI");
                    Vector3 achievementUITran = GameObject.Find("MainScene/MainSceneObj/AchievementUI").transform.position; // achievement-ui 的位置
                    Vector2 achievementUIPos = GameObjectExtendUtil.WorldToScenePoint(achievementUITran);
                    scHighlightMask.ShowGuideHand(achievementUIPos, HighlightMask.ShowType.MiddlePosToPos, true);
                    break;
                case GuideState.EnterAchievement:
                    MonoSingletonBase<UIManager>.Instance.SetPage("AchievementUI");
                    ShowGuide(GuideState.chooseAchievement);
                    break;
                case GuideState.chooseAchievement:
                    // At a stored value of 25 or more, the get-button step is skipped and the hand
                    // goes straight to the award.
                    if (Singleton<DBMgr>.Instance.GetGameInfo("EveryDayTaskActivity").ToInt() >= 25)
                    {
                        ShowGuide(GuideState.chooseAward);
                    }
                    else
                    {
                        // Takes the middle child as in ChooseSkate. Its GetBtn is kept in goGet so
                        // that TouchEvent can match the tap.
                        Transform goContent = achievementContent.transform.GetChild(achievementContent.transform.childCount/2);
                        goGet = goContent.FindChildByName("GetBtn").gameObject;
                        scHighlightMask.ShowGuideHand(goGet, HighlightMask.ShowType.MiddlePosToPos, true, 0.8f);
                    }
                    break;
                case GuideState.chooseAward:
                    scHighlightMask.ShowGuideHand(achievementAward, HighlightMask.ShowType.LastPosMoveToPos, true);
                    break;
                // 单次特惠礼包引导 
                case GuideState.NewRole:
                    // Shows its own UI and names no next step. IsGuiding keeps Update from
                    // choosing another step meanwhile.
                    scGuideNewRoleUI.Show(true);
                    IsGuiding = true;
                    break;
                case GuideState.SelectGiftUITips:
                    ShowUITips(5, GuideState.chooseGift);
                    break;
                case GuideState.chooseGift:
                    scHighlightMask.ShowGuideHand(selectGift, HighlightMask.ShowType.MiddlePosToPos, true);
                    break;
                case GuideState.chooseSure:
                    scHighlightMask.ShowGuideHand(goSure, HighlightMask.ShowType.Nomal, true);
                    break;
                // 送衣服引导
                case GuideState.newDressUITips:
                    ShowUITips(6, GuideState.chooseHand);
                    break;
                case GuideState.chooseHand:
                    MonoSingletonBase<UIManager>.Instance.SetPage("DressUI");
                    scHighlightMask.ShowGuideHand(goHand, HighlightMask.ShowType.MiddlePosToPos, true, 0.8f);
                    break;
                case GuideState.chooseItem:
                    // Scans the dress list for item id 13403. The break leaves the loop, not the
                    // switch, with goDressItem on the match. With no match, goDressItem ends as
                    // the last child and no hand is shown.
                    for (int i = 0, len = dressContent.transform.childCount; i < len; i++)
                    {
                        goDressItem = dressContent.transform.GetChild(i).gameObject;
                        ContextHolder contextHolder = goDressItem.transform.GetComponent<ContextHolder>();
                        DressItemContext dressItemContext = contextHolder.Context as DressItemContext;
                        // The cast result is used without a check, so every child is expected to
                        // carry a DressItemContext.
                        if (dressItemContext.itemId == 13403)
                        {
                            scHighlightMask.ShowGuideHand(goDressItem, HighlightMask.ShowType.LastPosMoveToPos, true, 0.8f);
                            break;
                        }
                    }
                    break;
                case GuideState.chooseDress:
                    goBtnDress = dressBtnDress;
                    scHighlightMask.ShowGuideHand(goBtnDress, HighlightMask.ShowType.LastPosMoveToPos, false);
                    break;
                // 世界之窗
                case GuideState.openWorldWindow:
                    ShowOpenPanel(4, GuideState.WorldWindowUITips);
                    break;
                case GuideState.WorldWindowUITips:
                    MonoSingletonBase<MainSceneMgr>.Instance.SetInitCameraTran("WorldWindowUI");
                    // Shows no tip: it sets the camera target and goes straight to the hand step.
                    ShowGuide(GuideState.HandMoveToWorldWindowEnter);
                    break;
                case GuideState.HandMoveToWorldWindowEnter:
                    Vector3 posWorldWindow = GameObject.Find("MainScene/MainSceneObj/WorldWindowUI").transform.position; // worldWindow-ui 的位置
                    Vector2 posWorldWindow2 = GameObjectExtendUtil.WorldToScenePoint(posWorldWindow);
                    scHighlightMask.ShowGuideHand(posWorldWindow2, HighlightMask.ShowType.MiddlePosToPos, true);
                    break;
                case GuideState.EnterWorldWindowUI:
                    MonoSingletonBase<UIManager>.Instance.SetPage("WorldWindowUI");
                    ShowGuide(GuideState.judge);
                    break;
                case GuideState.judge:
                    // Works in a loop with chooseFirstDressItem. Each empty slot from 1 to 3 gets
                    // the hand, a tap moves the hand to the first dress in the list, and a tap
                    // there comes back here. When the index is 0, the hand moves to the explore
                    // button.
                    int dressIndex = Singleton<WorldWindowModel>.Instance.GetEmptyDressIndex();
                    // With nothing left to explore, the whole tutorial is saved as finished. The
                    // return skips setting IsGuiding.
                    if (!Singleton<WorldWindowModel>.Instance.HasNotExploreDress())
                    {
                        GuideOver();
                        return;
                    }
                    // Only indices 0 to 3 have a case. Any other value shows nothing and leaves
                    // nowGuide at judge.
                    switch (dressIndex)
                    {
                        case 0:
                            ShowGuide(GuideState.chooseWorldWindowButton);
                            break;
                        case 1:
                            scHighlightMask.ShowGuideHand(worldWindowItem1, HighlightMask.ShowType.LastPosMoveToPos, true);
                            // The inner call only records chooseWorldWindowItem, which has an
                            // empty case. The hand set above stays, and the next tap goes to
                            // chooseFirstDressItem.
                            ShowGuide(GuideState.chooseWorldWindowItem);
                            break;
                        case 2:
                            scHighlightMask.ShowGuideHand(worldWindowItem2, HighlightMask.ShowType.LastPosMoveToPos, true);
                            ShowGuide(GuideState.chooseWorldWindowItem);
                            break;
                        case 3:
                            scHighlightMask.ShowGuideHand(worldWindowItem3, HighlightMask.ShowType.LastPosMoveToPos, true);
                            ShowGuide(GuideState.chooseWorldWindowItem);
                            break;
                    }
                    break;
                case GuideState.chooseWorldWindowItem:

                    break;
                case GuideState.chooseFirstDressItem:
                    // worldWindowContent needs at least one child to highlight.
                    GameObject gChild = worldWindowContent.transform.GetChild(0).gameObject;
                    scHighlightMask.ShowGuideHand(gChild, HighlightMask.ShowType.LastPosMoveToPos, true, 0.3f);
                    break;
                case GuideState.chooseWorldWindowButton:
                    scHighlightMask.ShowGuideHand(buttonExplore, HighlightMask.ShowType.LastPosMoveToPos, true);
                    break;
                case GuideState.ExploreUITips2:
                    // The done flag is saved before the last tip shows, so the tutorial counts as
                    // finished even if the tip is never seen. Over has no case and only ends up in
                    // nowGuide.
                    GuideOver();
                    ShowUITips(7, GuideState.Over, 1.5f);
                    break;
            }
            // Set even by cases that show nothing, such as Null, chooseWorldWindowItem and Over,
            // so Update stays idle after them.
            IsGuiding = true;
        }

        /// <summary>
        /// Marks the tutorial finished in the store, after which Update returns early every frame.
        /// </summary>
        public void GuideOver() // 引导结束
        {
            // The value is saved first and then read back, so the cached flag matches what the
            // store returns.
            Singleton<DBMgr>.Instance.SaveGameInfo("IsGuideOver", "1");
            IsGuideOver = (Singleton<DBMgr>.Instance.GetGameInfo("IsGuideOver").ToInt() == 0) ? false : true;
        }

        /// <summary>
        /// Shows listUITips[i] for two seconds, then hides it and calls ShowGuide(nextGuide). A
        /// positive waitTime first delays by that many seconds through a coroutine that calls back
        /// with no wait. Example: ShowUITips(2, UnlockPartner, 0.8f) shows UITips3 at 0.8 s and
        /// moves on at 2.8 s unless tapped.
        /// </summary>
        private void ShowUITips(int i, GuideState nextGuide, float waitTime = 0)
        {
            if (waitTime > 0)
            {
                StartCoroutine(WaitToShowUITips(i, nextGuide, waitTime));
                return;
            }
            isTouchTips = false;
            listUITips[i].SetActive(true);
            float a = 0;
            // Tweens a local float from 0 to 100 over two seconds purely as a timer; the value is
            // never read. Keeping the tween in tweenShowUI lets TouchTips complete it early.
            tweenShowUI = DOTween.To(() => a, (x) => a = x, 100, 2).OnComplete(() =>
            {
                OnCompleteUITips(i, nextGuide);
            });
        }

        private IEnumerator WaitToShowUITips(int i, GuideState nextGuide, float waitTime = 0)
        {
            yield return new WaitForSeconds(waitTime);
            ShowUITips(i, nextGuide);
        }

        /// <summary>
        /// Clears the tween reference before moving on, so nothing refers to the finished tip.
        /// </summary>
        private void OnCompleteUITips(int i, GuideState nextGuide)
        {
            listUITips[i].SetActive(false);
            tweenShowUI = null;
            ShowGuide(nextGuide);
        }

        /// <summary>
        /// Shows the feature-unlock panel with the sprites and text for ids 1 to 4; any other id
        /// keeps what the panel showed last. After three seconds the panel hides and nextGuide
        /// runs.
        /// </summary>
        public void ShowOpenPanel(int openId, GuideState nextGuide)
        {
            goOpenPanel.SetActive(true);
            switch (openId)
            {
                case 1:
                    imgOpen.sprite = ImageLoad.Instance.NewSprite("MainUI/imggnkqzb");
                    imgOpenTop.sprite = ImageLoad.Instance.NewSprite("MainUI/imagesystem02");
                    textOpen.text = "时装";
                    break;
                case 2:
                    imgOpen.sprite = ImageLoad.Instance.NewSprite("MainUI/imggnkqtl");
                    imgOpenTop.sprite = ImageLoad.Instance.NewSprite("MainUI/imagesystem03");
                    textOpen.text = "陀螺";
                    break;
                case 3:
                    imgOpen.sprite = ImageLoad.Instance.NewSprite("MainUI/imggnkqhb");
                    imgOpenTop.sprite = ImageLoad.Instance.NewSprite("MainUI/imagesystem04");
                    textOpen.text = "滑板";
                    break;
                case 4:
                    imgOpen.sprite = ImageLoad.Instance.NewSprite("MainUI/imggnkqww");
                    imgOpenTop.sprite = ImageLoad.Instance.NewSprite("MainUI/imagesystem06");
                    textOpen.text = "世界之窗";
                    break;
            }
            // This timer is not stored anywhere, so taps cannot shorten the three seconds.
            float a = 0;
            DOTween.To(() => a, (x) => a = x, 100, 3).OnComplete(() =>
            {
                OnCompleteOpen(nextGuide);
            });
        }

        private void OnCompleteOpen(GuideState nextGuide)
        {
            goOpenPanel.SetActive(false);
            ShowGuide(nextGuide);
        }

        /// <summary>
        /// Places the gold image at local (-227, 116) at double size and shows it, then hands off
        /// to the coroutine.
        /// </summary>
        private void GuideAnimation()
        {
            imgGold.transform.localPosition = new Vector2(-227, 116);
            imgGold.transform.localScale = new Vector2(2, 2);
            imgGold.gameObject.SetActive(true);
            StartCoroutine(DoGuideAnimation());
        }

        private IEnumerator DoGuideAnimation()
        {
            // After 1.8 s the image moves by (197, 129), which takes it to (-30, 245) if nothing
            // else moved it, while it shrinks to zero over 0.5 s.
            yield return new WaitForSeconds(1.8f);
            imgGold.gameObject.SetActive(true);
            imgGold.transform.DOBlendableLocalMoveBy(new Vector2(197, 129), .5f);
            imgGold.transform.DOScale(new Vector2(0, 0), 0.5f);
            yield return new WaitForSeconds(0.5f);
            imgGold.gameObject.SetActive(false);
            // Only from here on is the unlock tap accepted. Item "2" gains 50 here and loses 50 on
            // that tap, so a balance of B goes to B+50 and then back to B.
            isBuyPartner = false;
            gemSaveOpen = false;
            ItemUtil.Add("2", 50);
        }

        /// <summary>
        /// Handles every tap the mask reports. Taps on the two go buttons are checked first and
        /// clear IsGuiding whatever the step. Otherwise nowGuide picks the next step, and some
        /// branches also require the tapped object to be the one stored when the step was shown. A
        /// tap that matches no branch does nothing.
        /// </summary>
        private void TouchEvent(GameObject go)
        {
            // Button identity is checked before nowGuide, so these taps end guiding even in the
            // middle of another chain.
            if (go == mainUIButton)
            {
                IsGuiding = false;
            }
            else if (go == selectUIButon)
            {
                IsGuiding = false;
            }
            else if (nowGuide == GuideState.HandMoveToDressEnter)
            {
                ShowGuide(GuideState.EnterDressUI);
            }
            else if (nowGuide == GuideState.EnterDressUI)
            {
                ShowGuide(GuideState.DressUITips2);
            }
            else if (nowGuide == GuideState.HandMoveToPartnerEnter)
            {
                ShowGuide(GuideState.EnterPartnerUI);
            }
            else if (nowGuide == GuideState.UnlockPartner && !isBuyPartner)
            {
                // Runs once per unlock, because setting isBuyPartner to true makes later taps fall
                // through every branch.
                ItemUtil.Add(21001, 1); //创建伙伴陀螺实体
                ItemUtil.Add("2", -50); // 扣除宝石 
                gemSaveOpen = true;
                isBuyPartner = true;
                IsGuiding = false;
            }
            else if (nowGuide == GuideState.HandMoveToSkateEnter)
            {
                // Adds item 40001 on the tap that enters the skate page, before the page opens.
                ItemUtil.Add(40001, 1);
                // Reads the stored task state. If it is NotFinish, the stored value is replaced
                // with 0.
                EveryDayTaskState state = (EveryDayTaskState) Singleton<DBMgr>.Instance.GetGameInfo("EveryDaySpecailTaskState").ToInt();
                if (state == EveryDayTaskState.NotFinish)
                {
                    Singleton<DBMgr>.Instance.SaveGameInfo("EveryDaySpecailTaskState", 0.ToString());
                }
                // The skate page is set before ChooseSkate picks its target from skateContent.
                MonoSingletonBase<UIManager>.Instance.SetPage("SkateUI");
                ShowGuide(GuideState.ChooseSkate);
            }
            else if (nowGuide == GuideState.ChooseSkate)
            {
                IsGuiding = false;
            }
            else if (nowGuide == GuideState.HandMoveToAchievementEnter)
            {
                ShowGuide(GuideState.EnterAchievement);
            }
            else if (nowGuide == GuideState.chooseAchievement && go == goGet)
            {
                ShowGuide(GuideState.chooseAward);
            }
            else if (nowGuide == GuideState.chooseAward)
            {
                IsGuiding = false;
            }
            else if (nowGuide == GuideState.chooseGift)
            {
                ShowGuide(GuideState.chooseSure);
            }
            else if (nowGuide == GuideState.chooseSure)
            {
                // When this gift-pack check passes, guiding pauses: Update stays idle while
                // canGuide is false. isGiftShowBack lets SelectLogic resume at newDressUITips
                // later; otherwise that step starts now.
                if (Singleton<PayControl>.Instance.CheckShowSelectLevelGiftPack_Type9(0))
                {
                    MonoSingletonBase<CanGuide>.Instance.canGuide = false;
                    IsGuiding = false;
                    isGiftShowBack = true;
                }
                else
                {
                    ShowGuide(GuideState.newDressUITips);
                }
            }
            else if (nowGuide == GuideState.chooseHand && go == goHand)
            {
                ShowGuide(GuideState.chooseItem);
            }
            else if (nowGuide == GuideState.chooseItem && go == goDressItem)
            {
                ShowGuide(GuideState.chooseDress);
            }
            else if (nowGuide == GuideState.chooseDress)
            {
                IsGuiding = false;
            }
            else if (nowGuide == GuideState.HandMoveToWorldWindowEnter)
            {
                ShowGuide(GuideState.EnterWorldWindowUI);
            }
            else if (nowGuide == GuideState.chooseWorldWindowItem)
            {
                ShowGuide(GuideState.chooseFirstDressItem);
            }
            else if (nowGuide == GuideState.chooseFirstDressItem )
            {
                ShowGuide(GuideState.judge);
            }
            else if (nowGuide == GuideState.chooseWorldWindowButton)
            {
                ShowGuide(GuideState.ExploreUITips2);
            }
        }


        /// <summary>
        /// Returns true if any item worn by the current role has id 11101. An empty list gives
        /// false.
        /// </summary>
        public bool HaveDress()
        {
            List<DressInfo> wearInfoList = Singleton<DressModel>.Instance.GetWearDress(Singleton<RoleModel>.Instance.CurRoleId);
            for (int j = 0; j < wearInfoList.Count; j++)
            {
                DressInfo itemPart = wearInfoList[j];
                if (wearInfoList[j].itemId == 11101)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsGuiding
        {
            get { return isGuiding; }
            set { isGuiding = value; }
        }

        /// <summary>
        /// Plain wrapper over the cached field. It is not persisted; GuideOver does that.
        /// </summary>
        public bool IsGuideOver
        {
            get { return isGuideOver; }
            set { isGuideOver = value; }
        }

        /// <summary>
        /// Reads the store on every call, unlike IsGuideOver. Any nonzero value gives true, and the
        /// cached field is left untouched.
        /// </summary>
        public bool GetIsGuideOver()
        {
            int IsGuideOverInt = Singleton<DBMgr>.Instance.GetGameInfo("IsGuideOver").ToInt();
            if (IsGuideOverInt == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
