/*
 * Drives the in-game HUD. Init caches every widget by its child path and subscribes the panel's
 * setter methods to GameInfo change events, so HP, MP, score, coins, props, distance, mission
 * progress and collectibles redraw as those values change. Button presses are routed to
 * GameController and RoleController. Short-lived effects run as coroutines and DOTween tweens:
 * praise popups, score and coin popups, countdowns, and cooldown fills. The propSkillCanTouch
 * flags block a prop skill from being pressed again until its cooldown tween completes. During the
 * tutorial, ShowGuide clones a button, adds an animated pointing hand and waits for a press, and
 * GuideContinue removes those clones and resumes the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using PathologicalGames;
using CustomET;
using DG.Tweening;

namespace SolbeTro
{
    /// <summary>
    /// Nothing here runs on Awake or Start; the owner must call Init before any other public
    /// member, because every cached field and the static Instance are assigned there.
    /// </summary>
    public class PanelGameControl : MonoBehaviour
    {
        public delegate void AnimationFinishCallBack();
        /// <summary>
        /// One-shot hook that GiftAnimation invokes when it finishes and then clears, so a callback
        /// has to be set again for each gift animation.
        /// </summary>
        public AnimationFinishCallBack animationFinishCallBack;

        /// <summary>
        /// Assigned in Init, not in Awake, so it stays null until Init has run.
        /// </summary>
        public static PanelGameControl Instance;
        private SpawnPool charactersPool, gameUIPool;
        private CountDownBossUI scCountDown;
        private BossHpUI scBossHpUI;
        private DurationUI scDurationUI;

        private Button buttonMenu;
        private Image imgExtraHp, imgHp;
        private Text textHp;
        private Sprite spriteHpOriger, spriteHpRed;
        private Image  goHpTips;
        private Animator goHpTipsAnim;
        /// <summary>
        /// Records whether the low-HP tip is currently shown, so that setHpNum calls SetHpTips only
        /// when HP crosses the threshold and not on every HP change.
        /// </summary>
        private bool isShowHpTips = false;
        private Tween tweenHpTips;
        private Image imgMp;
        private Text textGold, textScore;
        private GameObject speakSprite;
        private Text textSpeak;
        private string[] stringSpeak;
        /// <summary>
        /// Index into stringSpeak chosen by Speak, or -1 when the attack count earns no praise.
        /// </summary>
        private int numSpeak = -1;
        private GameObject layoutCollect;
        private GameObject nodeAttackEffect;
        private Text textAttackNum, textAttackScore;
        private GameObject nodeScoreAndCoin;
        private Text textShowScore, textShowCoin;
        private PanelMissionTipsControl scPanelMissionTipsControl;
        
        private Button buttonAtt, buttonJump, buttonSkill;
        private Image imgSkillCD;
        /// <summary>
        /// Cleared while the role skill's cooldown overlay is showing and set again when
        /// UpdateRoleSkillCD gets a non-positive fraction.
        /// </summary>
        private bool skillCanTouch = false;
        private Button buttonPropSkill1, buttonPropSkill2, buttonPropSkill3;
        private Button buttonShield, buttonMagnet;
        private Text textShield, textShieldGem;
        private Text textMagnet, textMagnetGem;
        /// <summary>
        /// Gem prices for buying a shield or magnet mid-run; they are compared against the player's
        /// gem balance and cast to int when deducted.
        /// </summary>
        private float gemShieldNum = 10;
        private float gemMagnetNum = 10;
        /// <summary>
        /// Four cooldown durations, indexed by prop slot 0 to 3 and read from dress property keys
        /// 24 to 27. A zero means the slot has no button.
        /// </summary>
        private List<float> propSkill = new List<float>();
        /// <summary>
        /// Parallel to propSkill: a slot is pressable while its flag is true. TouchPropSkill clears
        /// the flag and OnCompleteCD sets it again.
        /// </summary>
        private List<bool> propSkillCanTouch = new List<bool>();
        
        private GameObject commonMission, endlessMission, findGemMission, bossMission;
        private Text textCommon, textCommonFinish, textEndless, textFindGem;
        private float metreEndless;
        private long timeFindGem;

        private GameObject countDown;
        /// <summary>
        /// Holds the most recent countdown coroutine so that ShowCountDown(…, false) can stop it
        /// before destroying the label.
        /// </summary>
        private Coroutine countDownCoroutine;
        private GameObject bossHp;
        private GameObject durationPanel;
        private GameObject giftMask;

        private bool isGuiding = false;
        private GuideType guideType;
        private GameObject guideMask;
        /// <summary>
        /// Name given to every cloned tutorial button; GuideContinue finds the clones by this name
        /// to destroy them.
        /// </summary>
        private string guideButtonName = "GuideButton";
        private Button guideButton;

        /// <summary>
        /// Every Transform.Find path must exist in the panel prefab, because GetComponent on a
        /// missing child throws here. The method calls at the end depend on this order: the setters
        /// need the cached widgets, and createInfo hides the mission panels before StartUI shows
        /// the one matching the fight type.
        /// </summary>
        public void Init()
        {
            Instance = this;
            
            imgExtraHp = transform.Find("TopPanel/HpPanel/ImageExtraHp").GetComponent<Image>();
            imgHp = transform.Find("TopPanel/HpPanel/ImageHp").GetComponent<Image>();
            textHp = transform.Find("TopPanel/HpPanel/TextHp").GetComponent<Text>();
            goHpTips = transform.Find("ImageHpTips").GetComponent<Image >();
            goHpTipsAnim = goHpTips.GetComponent<Animator>();
            // Both HP bar sprites are loaded once; setHpNum swaps between them, using the red one
            // below 20% HP.
            spriteHpOriger = ImageLoad.Instance.NewSprite("GameUI/sliderzd03");
            spriteHpRed = ImageLoad.Instance.NewSprite("GameUI/sliderzd01");

            imgMp = transform.Find("TopPanel/MpPanel/ImageMp").GetComponent<Image>();
            textGold = transform.Find("TopPanel/BGGold/Text").GetComponent<Text>();
            textScore = transform.Find("TopPanel/BGScore/Text").GetComponent<Text>();
            speakSprite = transform.Find("RightPanel/NodeSpeak/JingLingImage").gameObject;
            textSpeak = transform.Find("RightPanel/NodeSpeak/TextSpeak").GetComponent<Text>();
            stringSpeak = new string[]{ "好棒!", "好厉害!", "棒棒哒!", "太帅了!"};
            layoutCollect = transform.Find("RightPanel/LayoutCollect").gameObject;
            nodeAttackEffect = transform.Find("NodeAttackEffect").gameObject;
            textAttackNum = nodeAttackEffect.transform.Find("TextNum").GetComponent<Text>();
            textAttackScore = nodeAttackEffect.transform.Find("TextScore").GetComponent<Text>();
            nodeScoreAndCoin = transform.Find("NodeScoreAndCoin").gameObject;
            textShowScore = nodeScoreAndCoin.transform.Find("TextScore").GetComponent<Text>();
            textShowCoin = nodeScoreAndCoin.transform.Find("TextCoin").GetComponent<Text>();

            scPanelMissionTipsControl = transform.Find("NodeMissionTips").GetComponent<PanelMissionTipsControl>();
            // Falls back to adding the component at runtime when the prefab's NodeMissionTips node
            // lacks it, so ShowMissionTips always has a target.
            if (scPanelMissionTipsControl == null)
            {
               scPanelMissionTipsControl = transform.Find("NodeMissionTips").gameObject.AddComponent<PanelMissionTipsControl>();
            }

            buttonMenu = transform.Find("TopPanel/ButtonMenu").GetComponent<Button>();
            buttonAtt = transform.Find("BottomPanel/ButtonAtt").GetComponent<Button>();
            buttonJump = transform.Find("BottomPanel/ButtonJump").GetComponent<Button>();
            buttonSkill = transform.Find("BottomPanel/ButtonSkill").GetComponent<Button>();
            imgSkillCD = buttonSkill.transform.Find("Image").GetComponent<Image>();
            buttonPropSkill1 = transform.Find("BottomPanel/ButtonProp1").GetComponent<Button>();
            buttonPropSkill2 = transform.Find("BottomPanel/ButtonProp2").GetComponent<Button>();
            buttonPropSkill3 = transform.Find("BottomPanel/ButtonProp3").GetComponent<Button>();
            buttonShield = transform.Find("LeftPanel/ButtonShield").GetComponent<Button>();
            buttonMagnet = transform.Find("LeftPanel/ButtonMagnet").GetComponent<Button>();
            textShield = buttonShield.transform.Find("TextNum").GetComponent<Text>();
            textMagnet = buttonMagnet.transform.Find("TextNum").GetComponent<Text>();
            textShieldGem = buttonShield.transform.Find("TextGem").GetComponent<Text>();
            textMagnetGem = buttonMagnet.transform.Find("TextGem").GetComponent<Text>();

            commonMission = transform.Find("TopPanel/BGTarget/Panel1").gameObject;
            endlessMission = transform.Find("TopPanel/BGTarget/Panel2").gameObject;
            findGemMission = transform.Find("TopPanel/BGTarget/Panel3").gameObject;
            bossMission = transform.Find("TopPanel/BGTarget/PanelBoss").gameObject;
            bossMission.SetActive(false);

            textCommon = commonMission.transform.Find("Text").GetComponent<Text>();
            textCommonFinish = commonMission.transform.Find("TextFinish").GetComponent<Text>();
            textEndless = endlessMission.transform.Find("Text").GetComponent<Text>();
            textFindGem = findGemMission.transform.Find("Text").GetComponent<Text>();

            guideMask = transform.Find("GuideMask").gameObject;
            guideMask.SetActive(false);
            giftMask= transform.Find("GiftMask").gameObject;
            giftMask.SetActive(false);
    
            bossHp = transform.Find("BottomPanel/BossHp").gameObject;
            bossHp.SetActive(false);

            durationPanel= transform.Find("BottomPanel/Duration").gameObject;
            bossHp.SetActive(false);
           
            // Gameplay buttons react on pointer-down, not on click, so the action fires the moment
            // a finger lands. Jump also listens for pointer-up to end gliding. All three prop
            // buttons share TouchPropSkill, which tells them apart by the name InitPropSkill gives
            // each button.
            EventTriggerListener.Get(buttonMenu.gameObject).onClick += TouchMenu;
            EventTriggerListener.Get(buttonAtt.gameObject).onDown += TouchAtt;
            EventTriggerListener.Get(buttonJump.gameObject).onDown += TouchJump;
            EventTriggerListener.Get(buttonJump.gameObject).onUp += TouchJumpUp;
            EventTriggerListener.Get(buttonSkill.gameObject).onDown += TouchSkill;
            EventTriggerListener.Get(buttonPropSkill1.gameObject).onDown += TouchPropSkill;
            EventTriggerListener.Get(buttonPropSkill2.gameObject).onDown += TouchPropSkill;
            EventTriggerListener.Get(buttonPropSkill3.gameObject).onDown += TouchPropSkill;
            EventTriggerListener.Get(buttonShield.gameObject).onDown += TouchShield;
            EventTriggerListener.Get(buttonMagnet.gameObject).onDown += TouchMagnet;

            // Both pools must already be registered under these names. The spawned CountDown
            // instance is kept only as a template that ShowCountDown clones.
            charactersPool = PathologicalGames.PoolManager.Pools["CharactersPool"];
            gameUIPool = PathologicalGames.PoolManager.Pools["GameUIPool"];
            countDown = gameUIPool.Spawn("CountDown").gameObject;

            InitEvent();
            InitSkill();
            InitPropSkill();
            createInfo();
            StartUI();
        }
        
        /// <summary>
        /// Every handler added here except the drop-item one is removed in OnDisable;
        /// DropItemChangeEvent is removed in OnDestroy. setCommonMission is attached to all the
        /// mission counters because it ignores its argument and rereads whichever counter matches
        /// the current mission id.
        /// </summary>
        private void InitEvent()
        {
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.RoleHpChangeEvent += setHpNum;
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.RoleMpChangeEvent += setMpNum;
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.ScoreChangeEvnet += setScoreNum;
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CoinChangeEvnet += setGoldNum;
            MonoSingletonBase<GameInfo>.Instance.PropCheck.ShieldChangeEvent += setShieldNum;
            MonoSingletonBase<GameInfo>.Instance.PropCheck.MagnetChangeEvent += setMagnetNum;
            MonoSingletonBase<GameInfo>.Instance.DistanceChangeEvent += setEndlessMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillXMJJEvent += setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillNHXEvent += setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBJXEvent += setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadSLMEvent += setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.CollectStarEvent += setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.CollectCoinEvent += setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.CollectColorfulStarEvent += setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.CollectPenguinEvent += setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBossEvent += setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatEvent += setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.CollectionCheck.CollectionChangeEvent += setCommonCollect;
            MonoSingletonBase<GameInfo>.Instance.DropItemCheck.DropItemChangeEvent += setCommonCollect;
        }

        /// <summary>
        /// Renaming the button to "RoleSkill" acts as a marker. ShowGameUI and ShowBossSpaceSkill
        /// toggle the skill button only when it carries this name, so a run without a partner keeps
        /// it hidden.
        /// </summary>
        private void InitSkill()
        {
            if (Singleton<PartnerModel>.Instance.GetCurPartner() != null)
            {
                buttonSkill.name = "RoleSkill";
                buttonSkill.GetComponent<Image>().sprite = Singleton<PartnerModel>.Instance.GetCurPartner().SkillCur.IconImg;
                skillCanTouch = true;
                buttonSkill.gameObject.SetActive(true);
                imgSkillCD.gameObject.SetActive(false);
            }
            else
            {
                buttonSkill.gameObject.SetActive(false);
                skillCanTouch = false;
            }
        }

        /// <summary>
        /// Rebuilds the prop slots from the equipped dress bonuses. For example, a dictionary of
        /// {25: 8} gives propSkill [0, 8, 0, 0]: index 1 is the first non-zero entry, so
        /// buttonPropSkill1 gets the id-2 icon and the name "imgtsxf". bNum stops assignment after
        /// the first non-zero slot, so only buttonPropSkill1 is populated here and buttons 2 and 3
        /// stay hidden.
        /// </summary>
        private void InitPropSkill()
        {
            propSkill.Clear();
            propSkillCanTouch.Clear();
            buttonPropSkill1.gameObject.SetActive(false);
            buttonPropSkill2.gameObject.SetActive(false);
            buttonPropSkill3.gameObject.SetActive(false);
            Dictionary<int, float> dicPropertyAdd = Singleton<DressModel>.Instance.GetPropertyAdd();

            // Keys 24 to 27 inclusive give exactly four entries; a missing key is stored as 0.
            for (int i = 24; i <= 27; i++)
            {
                float num = dicPropertyAdd.ContainsKey(i) ? dicPropertyAdd[i] : 0;
                propSkill.Add(num);
                // Every slot starts pressable; the flag only matters for a slot that has a button.
                propSkillCanTouch.Add(true);
            }

            int bNum = 0;
            for (int i = 0, l = propSkill.Count; i < l; i++)
            {
                if(propSkill[i] != 0 && bNum == 0)
                {
                    // The icon file and the button name use the same string. TouchPropSkill and
                    // ShowBossSpaceSkill later identify the slot by comparing the button name
                    // against GetPropSkillIconString.
                    buttonPropSkill1.transform.Find("Image").GetComponent<Image>().sprite = ImageLoad.Instance.NewSprite("Item/" + GetPropSkillIconString(i + 1));
                    buttonPropSkill1.name = GetPropSkillIconString(i + 1);
                    buttonPropSkill1.gameObject.SetActive(true);
                    bNum++;
                }
            }
        }
         /// <summary>
         /// Maps a one-based slot id (slot index + 1) to the string used both as the icon path and
         /// as the button name. Ids outside 1 to 4 fall through to the initial string.Empty.
         /// </summary>
         private string GetPropSkillIconString(int id)
        {
            string iconName = string.Empty;

            switch(id)
            {
                case 1:
                    iconName = "icontlcp";
                    break;
                case 2:
                    iconName = "imgtsxf";
                    break;
                case 3:
                    iconName = "imgbktj";
                    break;
                case 4:
                    iconName = "imgld";
                    break;
            }

            return iconName;
        }

        /// <summary>
        /// Shows the mission panel for the current fight type. findGem reuses the endless panel. An
        /// unrecognised type is logged and leaves all mission panels hidden. The duration UI is
        /// shown in every case, which is what lets AddDuration work afterwards.
        /// </summary>
        private void StartUI()
        {
            gameUIPool = PathologicalGames.PoolManager.Pools["GameUIPool"];

            switch(GlobalVarMgr.CurFightType)
            {
                case FightType.common:
                    CreateCommon();
                    break;
                case FightType.overLess:
                    CreateEndless();
                    break;
                case FightType.findGem:
                    CreateFindGem();
                    break;
                default:
                    Debug.LogError("error: GlobalVarMgr.CurFightType = " + GlobalVarMgr.CurFightType);
                    break;
            }

            ShowDurationUI(true);
        }
        
        /// <summary>
        /// LoadCommon must run before commonMissionName is read. The setCommonMission(0) call draws
        /// the initial progress text; its argument plays no part in the result.
        /// </summary>
        private void CreateCommon()
        {
            GameUIInfo info = GameUIControl.Instance.info;
            commonMission.SetActive(true);
            info.LoadCommon();
            commonMission.transform.Find("TextDec").GetComponent<Text>().text = info.commonMissionName;
            setCommonMission(0);
            CreateCollect();
        }

        /// <summary>
        /// Rebuilds the collectible row from GameUIControl's listCollect, skipping entries whose
        /// Need is 0.
        /// </summary>
        private void CreateCollect()
        {
            GameUIInfo info = GameUIControl.Instance.info;
            GameObjectExtendUtil.RemoveAllChildren(layoutCollect);

            for (int i = 0, l = info.listCollect.Count; i < l; i++)
            {
                if (info.listCollect[i].Need != 0)
                {
                    // The pooled instance serves only as a template. A fresh copy is parented
                    // under the layout and the pooled one is despawned straight away, so the
                    // layout owns independent objects that RemoveAllChildren can clear.
                    Transform spawnedCollect = gameUIPool.Spawn("ItemCollect");
                    GameObject item = GameObjectExtendUtil.AddChildToParent(layoutCollect, GameObject.Instantiate(spawnedCollect.gameObject), null);
                    gameUIPool.Despawn(spawnedCollect);
                    // The child is named by its collectible Id; setCommonCollect finds it again by
                    // parsing this name back to an int.
                    item.name = info.listCollect[i].Id.ToString();
                    item.GetComponent<Image>().sprite = info.listCollect[i].IconBg;
                    Image icon = item.transform.Find("Image").GetComponent<Image>();
                    icon.sprite = info.listCollect[i].Icon;
                    Text text = item.transform.Find("Text").GetComponent<Text>();
                    text.text = info.listCollect[i].Count.ToString();

                    // A zero or negative count hides the icon and number and leaves only the
                    // background sprite visible.
                    if (info.listCollect[i].Count <= 0)
                    {
                        icon.gameObject.SetActive(false);
                        text.gameObject.SetActive(false);
                    } else {
                        icon.gameObject.SetActive(true);
                        text.gameObject.SetActive(true);
                    }
                }
            }
        }
        
        private void CreateEndless()
        {
            endlessMission.SetActive(true);
            setEndlessMission(MonoSingletonBase<GameInfo>.Instance.Distance);
        }

        /// <summary>
        /// The find-gem run shows the endless (distance) panel and keeps its own panel hidden,
        /// matching what ShowBossUI restores for this fight type.
        /// </summary>
        private void CreateFindGem()
        {
            endlessMission.SetActive(true);
            findGemMission.SetActive(false);
        }

        /// <summary>
        /// Pushes the current values through the same setters the events use, so the HUD is correct
        /// before the first change event arrives. It then hides all three mission panels, leaving
        /// StartUI to re-enable one.
        /// </summary>
        private void createInfo()
        {
            setHpNum(MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp);
            setMpNum(MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurMp);
            setScoreNum(MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore);
            setGoldNum(MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin);
            setShieldNum(MonoSingletonBase<GameInfo>.Instance.PropCheck.Shield);
            setMagnetNum(MonoSingletonBase<GameInfo>.Instance.PropCheck.Magnet);

            commonMission.SetActive(false);
            endlessMission.SetActive(false);
            findGemMission.SetActive(false);
        }

        /// <summary>
        /// Undoes InitEvent's subscriptions except the drop-item one. If RoleInfo is already null
        /// at this point, it returns early and every handler stays attached.
        /// </summary>
        void OnDisable()
        {
            if (MonoSingletonBase<GameInfo>.Instance.RoleInfo == null)
            {
                return;
            }

            MonoSingletonBase<GameInfo>.Instance.RoleInfo.RoleHpChangeEvent -= setHpNum;
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.RoleMpChangeEvent -= setMpNum;
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.ScoreChangeEvnet -= setScoreNum;
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CoinChangeEvnet -= setGoldNum;
            MonoSingletonBase<GameInfo>.Instance.PropCheck.ShieldChangeEvent -= setShieldNum;
            MonoSingletonBase<GameInfo>.Instance.PropCheck.MagnetChangeEvent -= setMagnetNum;
            MonoSingletonBase<GameInfo>.Instance.DistanceChangeEvent -= setEndlessMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillXMJJEvent -= setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillNHXEvent -= setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBJXEvent -= setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadSLMEvent -= setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.CollectStarEvent -= setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.CollectCoinEvent -= setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.CollectColorfulStarEvent -= setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.CollectPenguinEvent -= setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBossEvent -= setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatEvent -= setCommonMission;
            MonoSingletonBase<GameInfo>.Instance.CollectionCheck.CollectionChangeEvent -= setCommonCollect;
        }

        /// <summary>
        /// The drop-item handler is detached here rather than in OnDisable. The method returns
        /// early if DropItemCheck is already gone.
        /// </summary>
        void OnDestroy()
        {
            if (MonoSingletonBase<GameInfo>.Instance.DropItemCheck == null)
            {
                return;
            }

            MonoSingletonBase<GameInfo>.Instance.DropItemCheck.DropItemChangeEvent -= setCommonCollect;
        }

        /// <summary>
        /// Must be started with StartCoroutine. It records the sprite's transform first so it can
        /// be restored after the tween, letting the next gift or praise animation start from the
        /// same place.
        /// </summary>
        public IEnumerator GiftAnimation()
        {
            Vector3 pos = speakSprite.transform.localPosition;
            Vector3 scale = speakSprite.transform.localScale;
            giftMask.SetActive(true);
            // Speak(3) selects praise phrase 0 and its voice line as part of the gift effect.
            Speak(3);
            // Over 0.8 s the sprite slides by (-300, -150) and shrinks to 0.3 scale. The wait
            // below matches that duration, so the reset happens right as the tweens end.
            speakSprite.transform.DOBlendableLocalMoveBy(new Vector2(-300, -150), 0.8f);
            speakSprite.transform.DOScale(new Vector2(0.3f, 0.3f), 0.8f);
           
            yield return new WaitForSeconds(0.8f);

            speakSprite.transform.localPosition = pos;
            speakSprite.transform.localScale = scale;
            giftMask.SetActive(false);
            // The callback is cleared after the call, so each assignment fires only once.
            if(animationFinishCallBack != null)
            {
                animationFinishCallBack();
                animationFinishCallBack = null;
            }
        }

        /// <summary>
        /// Maps an attack count to a praise phrase and voice line: 3 gives phrase 0, 6 gives 1, 10
        /// gives 2, and any multiple of 5 above 10 gives 3. For example, 20 reaches the default
        /// branch, passes 20 &gt; 10 and 20 % 5 == 0, and picks 3. Counts such as 7 or 12 leave
        /// numSpeak at -1 and nothing plays.
        /// </summary>
        public void Speak(int attNum)
        {
            numSpeak = -1;

            switch (attNum)
            {
                case 3:
                    numSpeak = 0;
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_Laud1);
                    break;
                case 6:
                    numSpeak = 1;
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_Laud2);
                    break;
                case 10:
                    numSpeak = 2;
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_Laud3);
                    break;
                default:
                    if (attNum > 10 && attNum % 5 == 0)
                    {
                        numSpeak = 3;
                        AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_Laud4);
                    }
                    break;
            }

            if (numSpeak == -1)
                return;
            StartCoroutine(SpeakAnimation(numSpeak));
        }

        /// <summary>
        /// The text pops out from the sprite's position at 0.1 scale, moves by (-180, 60) and grows
        /// to 1.5 over 0.3 s, then is hidden by setting its scale to zero at the 1 s mark.
        /// Overlapping calls each hide the text at their own 1 s mark.
        /// </summary>
        private IEnumerator SpeakAnimation(int num)
        {
            textSpeak.text = stringSpeak[num];
            textSpeak.transform.localPosition = speakSprite.transform.localPosition + new Vector3(0, 0);
            textSpeak.transform.localScale = new Vector2(0.1f, 0.1f);
            Tweener t1 = textSpeak.transform.DOBlendableLocalMoveBy(new Vector2(-180, 60), 0.3f);
            Tweener t2 = textSpeak.transform.DOScale(new Vector2(1.5f, 1.5f), 0.3f);
            yield return new WaitForSeconds(1f);
            textSpeak.transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// Uses the string form of StopCoroutine and StartCoroutine. In Unity, only a coroutine
        /// started by name can be stopped by name, so a new perfect hit cancels the previous timer
        /// and gets a full second on screen instead of being hidden early.
        /// </summary>
        public void ShowPerfect(int num, int score)
        {
            StopCoroutine("PerfectWait");
            textAttackNum.text = num.ToString();
            textAttackScore.text = "+" + score.ToString();
            StartCoroutine("PerfectWait");
        }
        
        private IEnumerator PerfectWait()
        {
            nodeAttackEffect.SetActive(true);
            yield return new WaitForSeconds(1f);
            nodeAttackEffect.SetActive(false);
        }

        /// <summary>
        /// A line whose value is zero or negative is hidden. The node is set to scale zero so the
        /// coroutine can pop it in from nothing.
        /// </summary>
        public void ShowScoreAndCoin(int numScore, int numCoin)
        {
            textShowScore.text = "积分 +" + numScore.ToString();
            textShowCoin.text = "金币 +" + numCoin.ToString();
            textShowScore.gameObject.SetActive(numScore > 0 ? true : false);
            textShowCoin.gameObject.SetActive(numCoin > 0 ? true : false);

            nodeScoreAndCoin.transform.localScale = new Vector2(0, 0);
            StartCoroutine(ScoreAndCoinWait(numScore, numCoin));
        }

        /// <summary>
        /// The original position and colours are captured before any tween so they can be restored
        /// at the end. The node scales up in 0.2 s and holds until 1 s, then rises 100 units while
        /// both texts fade to alpha 0 over 0.5 s.
        /// </summary>
        private IEnumerator ScoreAndCoinWait(int numScore, int numCoin)
        {
            Vector3 nodePos = nodeScoreAndCoin.transform.localPosition;
            Color colorScore = textShowScore.color;
            Color colorCoin = textShowCoin.color;

            nodeScoreAndCoin.transform.DOScale(new Vector2(1f, 1f), 0.2f);
            yield return new WaitForSeconds(1f);
            nodeScoreAndCoin.transform.DOBlendableLocalMoveBy(new Vector2(0f, 100f), 0.5f);
            // OnUpdate copies the fading alpha into the gradient effect every tween frame, because
            // the gradient's colours carry their own alpha and would otherwise stay opaque.
            textShowScore.DOColor(new Color(colorScore.r, colorScore.g, colorScore.b, 0), 0.5f).OnUpdate(() => { UpdateColor(textShowScore); });
            textShowCoin.DOColor(new Color(colorCoin.r, colorCoin.g, colorCoin.b, 0), 0.5f).OnUpdate(() => { UpdateColor(textShowCoin); });

            yield return new WaitForSeconds(0.5f);
            // Restores colour, gradient alpha and position, then hides the node at scale zero so
            // the next ShowScoreAndCoin starts from a clean state.
            textShowScore.color = colorScore;
            textShowCoin.color = colorCoin;
            UpdateColor(textShowScore);
            UpdateColor(textShowCoin);
            nodeScoreAndCoin.transform.localPosition = nodePos;
            nodeScoreAndCoin.transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// Copies the Text's current alpha into both CustomGradient colours and keeps their RGB. It
        /// does nothing when the Text has no gradient component.
        /// </summary>
        private void UpdateColor(Text t)
        {
            CustomGradient c = t.GetComponent<CustomGradient>();
            if (c != null)
            {
                Color ctop = c.topColor;
                Color cbottom = c.bottomColor;
                c.topColor = new Color(ctop.r, ctop.g, ctop.b, t.color.a);
                c.bottomColor = new Color(cbottom.r, cbottom.g, cbottom.b, t.color.a);
            }
        }

        public void ShowMissionTips()
        {
            scPanelMissionTipsControl.Show(true);
        }

        /// <summary>
        /// The side panels are looked up by path on each call. The skill button is toggled only
        /// when InitSkill marked it "RoleSkill", so a run without a partner keeps it hidden.
        /// </summary>
        public void ShowGameUI(bool isShow)
        {
            GameObject rightPanel = transform.Find("RightPanel").gameObject;
            rightPanel.SetActive(isShow);
            GameObject leftPanel = transform.Find("LeftPanel").gameObject;
            leftPanel.SetActive(isShow);
            if(buttonSkill.name == "RoleSkill")
            { 
                buttonSkill.gameObject.SetActive(isShow);
            }
        }

        /// <summary>
        /// Showing the boss UI hides every mission panel and the skill buttons (ShowBossSpaceSkill
        /// receives the inverse flag), then makes sure a CountDownBossUI exists and starts it with
        /// the given time, delay and completion action. Hiding it restores the mission panel for
        /// the fight type and re-shows the general game UI.
        /// </summary>
        public void ShowBossUI(bool isShow, float time = 0, float delayTime = 0, System.Action action = null, bool showPropSkill = false)
        {
            commonMission.SetActive(false);
            endlessMission.SetActive(false);
            findGemMission.SetActive(false);
            bossMission.SetActive(isShow);
            ShowBossSpaceSkill(!isShow, showPropSkill);

            if (isShow)
            {
                scCountDown = bossMission.GetComponent<CountDownBossUI>();
                if (scCountDown == null)
                {
                    scCountDown = bossMission.AddComponent<CountDownBossUI>();
                }
                scCountDown.Show(isShow, time, delayTime, action);

            } else {
                switch (GlobalVarMgr.CurFightType)
                {
                    case FightType.common:
                        commonMission.SetActive(true);
                        break;
                    case FightType.overLess:
                        endlessMission.SetActive(true);
                        break;
                    case FightType.findGem:
                        endlessMission.SetActive(true);
                        findGemMission.SetActive(false);
                        break;
                }
                
                GameUIControl.Instance.ShowGameUI(true);
            }
        }

        /// <summary>
        /// When showPropSkill is false, it toggles each prop button whose name matches slot id 1, 2
        /// or 3. The slot-4 name is excluded by the second test, so that button keeps its state
        /// through a boss fight. For example, buttonPropSkill1 named "imgtsxf" matches at i = 2 and
        /// is toggled. Passing showPropSkill = true leaves every prop button alone.
        /// </summary>
        private void ShowBossSpaceSkill(bool isShow, bool showPropSkill = false)
        {
            if (buttonSkill.name == "RoleSkill")
            {
                buttonSkill.gameObject.SetActive(isShow);
            }

            if (!showPropSkill)
            {
                for (int i = 1; i <= 4; i++)
                {
                    if (buttonPropSkill1.name == GetPropSkillIconString(i) && buttonPropSkill1.name != GetPropSkillIconString(4))
                    {
                        buttonPropSkill1.gameObject.SetActive(isShow);
                    }
                    else if (buttonPropSkill2.name == GetPropSkillIconString(i) && buttonPropSkill2.name != GetPropSkillIconString(4))
                    {
                        buttonPropSkill2.gameObject.SetActive(isShow);
                    }
                    else if (buttonPropSkill3.name == GetPropSkillIconString(i) && buttonPropSkill3.name != GetPropSkillIconString(4))
                    {
                        buttonPropSkill3.gameObject.SetActive(isShow);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the BossHpUI component on first use. Only the show path assigns scBossHpUI, which
        /// SetBossHp relies on.
        /// </summary>
        public void ShowBossHp(bool isShow, int hp, int life)
        {
            bossHp.SetActive(isShow);
            if(isShow)
            {              
                scBossHpUI = bossHp.GetComponent<BossHpUI>();
                if(scBossHpUI == null)
                {
                    scBossHpUI = bossHp.AddComponent<BossHpUI>();
                }
                scBossHpUI.Show(isShow, hp, life);
            }
        }

        /// <summary>
        /// Requires an earlier ShowBossHp(true); until then scBossHpUI is null.
        /// </summary>
        public void SetBossHp(int nowHp)
        {
            scBossHpUI.SetHp(nowHp);
        }

        /// <summary>
        /// Requires an earlier ShowBossUI(true), which is the only place scCountDown is assigned.
        /// </summary>
        public void StopBossCountDown(bool isStop)
        {
            scCountDown.Stop = isStop;
        }

        /// <summary>
        /// Passing false does nothing; the duration UI is only ever created or refreshed here. Init
        /// calls this through StartUI, so AddDuration works after Init.
        /// </summary>
        public void ShowDurationUI(bool isShow)
        {
            if (isShow)
            {
                scDurationUI = durationPanel.GetComponent<DurationUI>();
                if (scDurationUI == null)
                {
                    scDurationUI = durationPanel.AddComponent<DurationUI>();
                }
                scDurationUI.Show(isShow);
            }
        }

        public void AddDuration(int id, float time)
        {
            scDurationUI.Add(id, time);
        }

        /// <summary>
        /// Node defaults to this panel. Its direct children are scanned for one named "CountDown",
        /// and if several exist the last one wins. Hiding stops the tracked coroutine and destroys
        /// that label only when such a child is found. Showing reuses the label or clones the
        /// template from Init, then starts a new DoCountDown coroutine that replaces the tracked
        /// one.
        /// </summary>
        public void ShowCountDown(float countTime, float waitTime, bool isShow = true, GameObject node = null, System.Action action = null)
        {
            if (node == null)
            {
                // Unity's overloaded == makes this true once the panel's GameObject has been
                // destroyed, so no countdown is attached to a dead panel.
                if (gameObject == null)
                {
                    return;
                }
                else
                {
                    node = gameObject;
                }
            }

            GameObject go = null;

            for (int i = 0, l = node.transform.childCount; i < l; ++i)
            {
                GameObject child = node.transform.GetChild(i).gameObject;
                if (child.name == "CountDown")
                {
                    go = child;
                }
            }

            if (!isShow)
            {
                if(go != null)
                {
                    if (countDownCoroutine != null)
                    {
                        StopCoroutine(countDownCoroutine);
                        countDownCoroutine = null;
                    }
                    GameObject.Destroy(go);
                }
                return;
            }

            if (go == null)
            {
                go = GameObjectExtendUtil.AddChildToParent(node, GameObject.Instantiate(countDown), null);
                go.name = "CountDown";
            }
            Text goText = go.GetComponent<Text>();
            goText.text = countTime.ToString();

            countDownCoroutine = StartCoroutine(DoCountDown(countTime, waitTime, goText, action));
        }

        /// <summary>
        /// Worked example, countTime 3 and waitTime 1: ticks at 3, 2, 1 and 0 each play a sound and
        /// wait, and the label becomes 2, 1, 0, then -1. The loop exits at -1, so four sounds play
        /// before the label is destroyed and the action runs.
        /// </summary>
        private IEnumerator DoCountDown(float countTime, float waitTime, Text text, System.Action action)
        {
            while (countTime >= 0)
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_CountDown);
                yield return new WaitForSeconds(waitTime);

                // While GameInfo reports a pause, the wait still elapses and the tick sound still
                // plays, but the count does not decrease, so the countdown stalls rather than
                // skipping ahead.
                if (!MonoSingletonBase<GameInfo>.Instance.IsPause)
                {
                    countTime -= waitTime;
                    // Unity's bool conversion on the Text is false once the label has been
                    // destroyed, for example by ShowCountDown hiding it mid-count, so the
                    // coroutine skips touching it.
                    if (text)
                    {
                        text.text = countTime.ToString();
                    }
                }
            }
            
            if (text)
            {
                GameObject.Destroy(text.gameObject);
            }
            
            if (action != null)
            {
                action();
            }
        }

        /// <summary>
        /// Unlike ShowGameUI, this toggles the skill button regardless of the "RoleSkill" marker.
        /// </summary>
        public void ShowRoleSkill(bool isShow)
        {
            buttonSkill.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// The menu is blocked during the tutorial. Otherwise it opens the menu and pauses the
        /// game.
        /// </summary>
        private void TouchMenu(GameObject go)
        {
            if (go == buttonMenu.gameObject)
            {
                if (GameUIControl.Instance.IsGuide)
                {
                    return;
                }
                GameUIControl.Instance.showMenu(true);
                GameController.Instance.PauseGame(true);
            }
        }

        /// <summary>
        /// During the tutorial, a press passes only if the current guide step is an attack step. It
        /// first completes the guide (which resumes the game) and then attacks. Any other press
        /// during a guide is swallowed.
        /// </summary>
        private void TouchAtt(GameObject go)
        {
            if (go == buttonAtt.gameObject)
            {           
                if (GameUIControl.Instance.IsGuide)
                {
                    if(IsGuideAtt())
                    {
                        GuideContinue();
                    }else
                    {
                        return;
                    }
                }

                GameController.Instance.Attack();
            }
        }

        /// <summary>
        /// Same gating as TouchAtt, but for jump guide steps.
        /// </summary>
        private void TouchJump(GameObject go)
        {
            if (go == buttonJump.gameObject)
            {
                if (GameUIControl.Instance.IsGuide)
                {
                    if(IsGuideJump())
                    {
                        GuideContinue();
                    }else
                    {
                        return;
                    }
                }

                GameController.Instance.Jump();
                // Gliding starts on press and TouchJumpUp ends it on release. During a guide step
                // it is ended immediately, so holding the button does not glide.
                GameController.Instance.TouchGliding(true);
                if(GameUIControl.Instance.IsGuide)
                {
                    GameController.Instance.TouchGliding(false);
                }
            }
        }

        private void TouchJumpUp(GameObject go)
        {
            if (go == buttonJump.gameObject)
            {
                GameController.Instance.TouchGliding(false);
            }
        }

        /// <summary>
        /// Forwards directly to GameController.PlaySkill.
        /// </summary>
        private void TouchSkill(GameObject go)
        {
            if (go == buttonSkill.gameObject)
            {
                GameController.Instance.PlaySkill();
            }
        }

        /// <summary>
        /// The pressed prop is identified by the button name set in InitPropSkill. The slot's flag
        /// must be true, and it is cleared right after the effect starts so repeated presses do
        /// nothing until OnCompleteCD.
        /// </summary>
        private void TouchPropSkill(GameObject go)
        {
            var propTimeAdd = MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Addition_prop_time);
            if (go.name == GetPropSkillIconString(1) && propSkillCanTouch[0])
            {
                // The effect lasts 10 s scaled by the time bonus; with a propTimeAdd of 0.2 this
                // is 10 × 1.2 = 12 s. The cooldown overlay waits a fixed 10 s and then drains over
                // propSkill[0] seconds.
                RoleController.Instance.roleSkill.PlayFullPower(10 * (1 + propTimeAdd));
                SkillCD(0, go.transform.Find("Image/Image").GetComponent<Image>(), propSkill[0], 10);
                propSkillCanTouch[0] = false;
            }
            else if (go.name == GetPropSkillIconString(2) && propSkillCanTouch[1])
            {
                RoleController.Instance.roleSkill.PlayPegtopKill(10 * (1f + propTimeAdd));
                SkillCD(1, go.transform.Find("Image/Image").GetComponent<Image>(), propSkill[1], 10);
                propSkillCanTouch[1] = false;
            }
            else if (go.name == GetPropSkillIconString(3) && propSkillCanTouch[2])
            {
                RoleController.Instance.roleSkill.PlayTianshen(10 * (1f + propTimeAdd));
                SkillCD(2, go.transform.Find("Image/Image").GetComponent<Image>(), propSkill[2], 10);
                propSkillCanTouch[2] = false;
            }
            else if (go.name == GetPropSkillIconString(4) && propSkillCanTouch[3])
            {
                // Slot 4 passes no wait time, so its cooldown overlay starts draining immediately.
                RoleController.Instance.roleSkill.PlayHongHuang(true);
                SkillCD(3, go.transform.Find("Image/Image").GetComponent<Image>(), propSkill[3]);
                propSkillCanTouch[3] = false;
            }
        }

        public void SkillCD(int index, Image img, float time, float waitTime = 0)
        {
            StartCoroutine(CDAnimation(index, img, time, waitTime));
        }

        /// <summary>
        /// DOTween counts nowTime down from time to 0 over time seconds, and the overlay fill is
        /// nowTime / time, so it drains from 1 to 0. For example, with time 8, after 2 s nowTime is
        /// 6 and the fill is 0.75.
        /// </summary>
        private IEnumerator CDAnimation(int index, Image img, float time, float waitTime = 0)
        {
            if (waitTime > 0)
            {
                yield return new WaitForSeconds(waitTime);
            }

            img.gameObject.SetActive(true);
            float nowTime = time;
            // On completion, OnCompleteCD makes the slot pressable again and hides the overlay.
            DOTween.To(() => nowTime, x => nowTime = x, 0, time).OnUpdate(() => UpdateCD(img, nowTime / time)).OnComplete(() => OnCompleteCD(index, img));

        }

        /// <summary>
        /// A positive fraction shows the overlay at that fill and blocks the skill. Zero or below
        /// hides the overlay and allows the skill again.
        /// </summary>
        public void UpdateRoleSkillCD(float pre)
        {
            if(pre > 0)
            {
                imgSkillCD.gameObject.SetActive(true);
                imgSkillCD.fillAmount = pre;
                skillCanTouch = false;
            }else
            {
                imgSkillCD.gameObject.SetActive(false);
                skillCanTouch = true;
            }
        }
        
        private void UpdateCD(Image img, float pre)
        {
            img.fillAmount = pre;
        }

        /// <summary>
        /// An index of -1 resets only the overlay without touching any slot flag. The fill is set
        /// back to 1 so the next cooldown starts full.
        /// </summary>
        private void OnCompleteCD(int index, Image img)
        {
            if(index != -1)
            {
                propSkillCanTouch[index] = true;
            }
            img.gameObject.SetActive(false);
            img.fillAmount = 1;
        }

        /// <summary>
        /// When the gem balance is below the price, the game pauses and a gift-pack offer opens,
        /// and its callback resumes play. Otherwise the price is charged through ItemUtil.Add with
        /// a negative amount, one shield is added and the shield check runs.
        /// </summary>
        private void TouchShield(GameObject go)
        {
            if (MonoSingletonBase<ContextMgr>.Instance.UI.Gem < gemShieldNum)
            {
                GameController.Instance.PauseGame(true);
                Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(2, null, ()=>
                {
                    GameController.Instance.ResumeGame();
                });
            } else {
                ItemUtil.Add("2", -1 * (int)gemShieldNum);
                MonoSingletonBase<GameInfo>.Instance.PropCheck.Shield += 1;
                GameController.Instance.UseShieldCheck();
            }     
        }

        /// <summary>
        /// A magnet the player already owns is spent first. Without one, the flow is the same gem
        /// check as the shield. A gem purchase uses the magnet at once and leaves the Magnet count
        /// unchanged.
        /// </summary>
        private void TouchMagnet(GameObject go)
        {
            if (MonoSingletonBase<GameInfo>.Instance.PropCheck.Magnet >= 1)
            {
                GameController.Instance.UseMagnet();
                MonoSingletonBase<GameInfo>.Instance.PropCheck.Magnet -= 1;

            } else if (MonoSingletonBase<ContextMgr>.Instance.UI.Gem < gemMagnetNum)
            {
                GameController.Instance.PauseGame(true);
                Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(2, null, ()=>
                {
                    GameController.Instance.ResumeGame();
                });
            }else
            {
                ItemUtil.Add("2", -1 * (int)gemMagnetNum);
                GameController.Instance.UseMagnet();
            }
        }

        public void setScoreNum(float num)
        {
            textScore.text = num.ToString();
        }

        public void setGoldNum(int num)
        {
            textGold.text = num.ToString();
        }

        /// <summary>
        /// per is current HP over total max HP, and perExtra is the base HP share of that total.
        /// For example, with maxRoleHp 100, MaxHp() 150 and num 120: per is 0.8 and perExtra is
        /// 0.667, so the extra bar fills to 0.8 and the main bar stops at 0.667, leaving the bonus
        /// portion visible. At num 60, per is 0.4, so the main bar shows 0.4 and the extra bar is
        /// hidden. This method only ever deactivates the extra bar.
        /// </summary>
        public void setHpNum(float num)
        {
            float per = num / MonoSingletonBase<GameInfo>.Instance.RoleInfo.MaxHp();
            float perExtra = (MonoSingletonBase<GameInfo>.Instance.RoleInfo.maxRoleHp / MonoSingletonBase<GameInfo>.Instance.RoleInfo.MaxHp());

            imgExtraHp.fillAmount = per;
            if (per > perExtra)
            {
                imgHp.fillAmount = perExtra;
            } else {
                imgHp.fillAmount = per;
                imgExtraHp.gameObject.SetActive(false);
            }

            // Below 20% HP, each call flips the main bar's visibility, so it blinks as HP updates
            // arrive rather than on a timer.
            if (per < 0.2f)
            {
                imgHp.sprite = spriteHpRed;                
                imgHp.gameObject.SetActive(!imgHp.gameObject.active);
            }
            else
            {
                imgHp.sprite = spriteHpOriger;
                imgHp.gameObject.SetActive(true);
            }
            
            // The tip appears once when HP first drops into the range between 0 and 30%
            // (exclusive) and is removed when HP leaves it; at exactly 0 it is hidden.
            if (per < 0.3f && per > 0f)
            {
                if (!isShowHpTips)
                {
                    isShowHpTips = true;                    
                    SetHpTips();                    
                }
            }
            else
            {
                if (isShowHpTips)
                {
                    isShowHpTips = false;                    
                    SetHpTips(false);
                }
            }

            // The label truncates fractional HP towards zero.
            textHp.text = ((int)num).ToString();
        }

        /// <summary>
        /// tween = false just hides the tip. With the default isPersistent = true, the tip is shown
        /// and stays until hidden.
        /// </summary>
        public void SetHpTips(bool tween = true, bool isPersistent = true)
        {
            if (!tween)
            {
                goHpTips.gameObject.SetActive(false);
                return;
            }

            goHpTips.gameObject.SetActive(true);
            // The non-persistent variant plays the hurt animation and hands the animation event a
            // callback that hides the tip and clears isShowHpTips, so setHpTips can show it again
            // later.
            if (goHpTipsAnim != null && !isPersistent)
            {
                goHpTipsAnim.SetTrigger("GetHurtTrigger");
                HPAnimation02Event hpTipsEvent = goHpTips.GetComponent<HPAnimation02Event>();
                if (hpTipsEvent != null)
                {
                    hpTipsEvent.AnimEvent = () =>
                    {
                        if(isShowHpTips)
                        {
                            isShowHpTips = false;
                        }
                        goHpTips.gameObject.SetActive(false);
                    };
                }
            }
        }

        /// <summary>
        /// The fill is current MP divided by maxMp.
        /// </summary>
        public void setMpNum(float num)
        {
            imgMp.fillAmount = num / MonoSingletonBase<GameInfo>.Instance.RoleInfo.maxMp;
        }
        
        public void setShieldNum(int num)
        {
            textShield.text = num.ToString();
        }

        /// <summary>
        /// A positive count shows the magnet number; zero or less shows the gem price instead,
        /// matching TouchMagnet's purchase path.
        /// </summary>
        public void setMagnetNum(int num)
        {
            textMagnet.text = num.ToString();
            if (num > 0)
            {
                textMagnet.gameObject.SetActive(true);
                textMagnetGem.gameObject.SetActive(false);
            }
            else
            {
                textMagnet.gameObject.SetActive(false);
                textMagnetGem.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The argument is ignored. The counter to display is reread from MissionCheck according to
        /// commonMissionId 1 to 9; any other id leaves commonMissionCount unchanged.
        /// </summary>
        public void setCommonMission(int num)
        {
            GameUIInfo info = GameUIControl.Instance.info;
            switch (GameUIControl.Instance.info.commonMissionId)
            {
                case 1:
                    info.commonMissionCount = MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillNHXCounts;
                    break;
                case 2:
                    info.commonMissionCount = MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadMonsCounts;
                    break;
                case 3:
                    info.commonMissionCount = MonoSingletonBase<GameInfo>.Instance.MissionCheck.Collect_S_StarCounts;
                    break;
                case 4:
                    info.commonMissionCount = MonoSingletonBase<GameInfo>.Instance.MissionCheck.CollectCoinCounts;
                    break;
                case 5:
                    info.commonMissionCount = MonoSingletonBase<GameInfo>.Instance.MissionCheck.Collect_L_ColorfulStarCounts;
                    break;
                case 6:
                    info.commonMissionCount = MonoSingletonBase<GameInfo>.Instance.MissionCheck.MaxPerfectDefeatCounts;
                    break;
                case 7:
                    info.commonMissionCount = MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBossCounts;
                    break;
                case 8:
                    info.commonMissionCount = MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillXMJJCounts;
                    break;
                case 9:
                    info.commonMissionCount = MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBJXCounts;
                    break;
            }
            
            // The label is written before clamping, so it can read above the target, but it is
            // hidden in the finished branch below.
            textCommon.text = info.commonMissionCount + "/" + info.commonMissionNeed;
            if (info.commonMissionCount < info.commonMissionNeed)
            {
                textCommon.gameObject.SetActive(true);
                textCommonFinish.gameObject.SetActive(false);
            }
            else
            {
                // Once the target is reached, the count is clamped to it and the completion voice
                // line plays only the first time, guarded by isFinishMission.
                info.commonMissionCount = info.commonMissionNeed;
                if (!info.isFinishMission)
                {                    
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_Renwu);
                    info.isFinishMission = true;
                }

                textCommon.gameObject.SetActive(false);
                textCommonFinish.gameObject.SetActive(true);
            }
        }
        
        /// <summary>
        /// The argument is ignored. Each tracked collectible's total is rebuilt as its drop count
        /// plus its collection count; for example, drops {5: 2} and collections {5: 3} give id 5 a
        /// Count of 5. Ids not in listCollect are ignored.
        /// </summary>
        public void setCommonCollect(Dictionary<int, int> dicc)
        {
            GameUIInfo info = GameUIControl.Instance.info;
            Dictionary<int, int> dicDropItemCount = MonoSingletonBase<GameInfo>.Instance.DropItemCheck.GetDropItemCount();
            Dictionary<int, int> dicCollectionCount = MonoSingletonBase<GameInfo>.Instance.CollectionCheck.GetCollectionCount();
            Dictionary<int, int> dicItem = new Dictionary<int, int>();

            for (int i = 0, l = info.listCollect.Count; i < l; i++)
            {
                // Dictionary.Add throws on a repeated key, so listCollect Ids must be unique.
                dicItem.Add(info.listCollect[i].Id, 0);
            }

            foreach (KeyValuePair<int, int> item in dicDropItemCount)
            {
                if (dicItem.ContainsKey(item.Key))
                {
                    dicItem[item.Key] += item.Value;
                }
            }

            foreach (KeyValuePair<int, int> item in dicCollectionCount)
            {
                if (dicItem.ContainsKey(item.Key))
                {
                    dicItem[item.Key] += item.Value;
                }
            }
            
            for (int i = 0, li = info.listCollect.Count; i < li; i++)
            {
                if (dicItem.ContainsKey(info.listCollect[i].Id))
                {
                    info.listCollect[i].Count = dicItem[info.listCollect[i].Id];
                }

                // Only entries with a positive Need are matched against layout children, using the
                // Id-as-name convention from CreateCollect.
                if (info.listCollect[i].Need > 0)
                {
                    for (int k = 0, lk = layoutCollect.transform.childCount; k < lk; k++)
                    {
                        if (layoutCollect.transform.GetChild(k).name.ToInt() == info.listCollect[i].Id)
                        {
                            GameObject item = layoutCollect.transform.GetChild(k).gameObject;
                            Image icon = item.transform.Find("Image").GetComponent<Image>();
                            icon.sprite = info.listCollect[i].Icon;
                            Text text = item.transform.Find("Text").GetComponent<Text>();
                            text.text = info.listCollect[i].Count.ToString();

                            if (info.listCollect[i].Count <= 0)
                            {
                                icon.gameObject.SetActive(false);
                                text.gameObject.SetActive(false);
                            } else {
                                icon.gameObject.SetActive(true);
                                text.gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the distance as the raw float value.
        /// </summary>
        public void setEndlessMission(float num)
        {
            metreEndless = num;
            textEndless.text = metreEndless.ToString();
        }

        public void setFindGemMission(long time)
        {
            timeFindGem = time;
            textFindGem.text = timeFindGem.ToString();
        }

        /// <summary>
        /// Does nothing unless GameUIControl reports tutorial mode. The two move types hide the
        /// real button, show the mask and clone that button under the panel root. The clone stays
        /// disabled while it slides from the panel's local position by the real button's local
        /// position (0.5 s after a 0.5 s delay), and the completion handler then enables it and
        /// adds the hand. The plain types show the real button and attach the hand to it directly.
        /// </summary>
        public void ShowGuide(GuideType type)
        {
            if(GameUIControl.Instance.IsGuide == false)
            {
                return;
            }

            GameController.Instance.PauseGame(false);
            isGuiding = true;
            guideType = type;
            switch (guideType)
            {
                case GuideType.Type_JumpMove:
                    buttonJump.gameObject.SetActive(false);
                    guideMask.SetActive(true);
                    guideButton = GameObjectExtendUtil.AddChildToParent(gameObject, GameObject.Instantiate(buttonJump.gameObject), null).GetComponent<Button>();
                    guideButton.gameObject.SetActive(true);
                    guideButton.name = guideButtonName;
                    EventTriggerListener.Get(guideButton.gameObject).onDown += TouchGuideJump;
                    // The clone's Button stays disabled until the slide finishes; TouchGuideAtt
                    // and TouchGuideJump check enabled, so early presses are ignored.
                    guideButton.enabled = false;
                    Vector2 jumpTarget = buttonJump.transform.localPosition;
                    guideButton.transform.localPosition = transform.localPosition;
                    guideButton.transform.DOBlendableLocalMoveBy(jumpTarget, 0.5f).SetDelay(0.5f).OnComplete(OnCompleteJump);
                    break;
                case GuideType.Type_AttMove:
                    buttonAtt.gameObject.SetActive(false);
                    guideMask.SetActive(true);
                    guideButton = GameObjectExtendUtil.AddChildToParent(gameObject, GameObject.Instantiate(buttonAtt.gameObject), null).GetComponent<Button>();
                    guideButton.gameObject.SetActive(true);
                    guideButton.name = guideButtonName;
                    EventTriggerListener.Get(guideButton.gameObject).onDown += TouchGuideAtt;
                    guideButton.enabled = false;
                    Vector2 attTarget = buttonAtt.transform.localPosition;
                    guideButton.transform.localPosition = transform.localPosition;
                    guideButton.transform.DOBlendableLocalMoveBy(attTarget, 0.5f).SetDelay(0.5f).OnComplete(OnCompleteAtt);
                    break;
                case GuideType.Type_Jump:
                    buttonJump.gameObject.SetActive(true);
                    ShowGuideHand(buttonJump.gameObject, 3);
                    break;
                case GuideType.Type_Att:
                    buttonAtt.gameObject.SetActive(true);
                    ShowGuideHand(buttonAtt.gameObject, 2);
                    break;
            }
        }

        /// <summary>
        /// The guard covers the case where the guide was finished, and guideButton nulled or
        /// destroyed, before the slide tween completed.
        /// </summary>
        public void OnCompleteAtt()
        {
            if (guideButton)
            {
                guideButton.enabled = true;
                ShowGuideHand(guideButton.gameObject, 2);
            }
        }

        public void OnCompleteJump()
        {
            if (guideButton)
            {
                guideButton.enabled = true;
                ShowGuideHand(guideButton.gameObject, 3);
            }
        }

        /// <summary>
        /// A press is forwarded to TouchAtt with the real button so that its guide branch completes
        /// the step, and the real button is then shown again.
        /// </summary>
        private void TouchGuideAtt(GameObject go)
        {
            if (go == guideButton.gameObject)
            {
                if (guideButton.enabled)
                {
                    TouchAtt(buttonAtt.gameObject);
                    buttonAtt.gameObject.SetActive(true);
                }
            }
        }

        private void TouchGuideJump(GameObject go)
        {
            if (go == guideButton.gameObject)
            {
                if (guideButton.enabled)
                {
                    TouchJump(buttonJump.gameObject);
                    buttonJump.gameObject.SetActive(true);
                }
            }
        }

        public bool IsGuideAtt()
        {
            if (guideType == GuideType.Type_Att || guideType == GuideType.Type_AttMove)
            {
                return true;
            }
            return false;
        }

        public bool IsGuideJump()
        {
            if (guideType == GuideType.Type_Jump || guideType == GuideType.Type_JumpMove)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the guide type, strips the hand and effect children from both real buttons,
        /// destroys every clone named guideButtonName, hides the mask and resumes the game. Later
        /// presses no longer match IsGuideAtt or IsGuideJump.
        /// </summary>
        public void GuideContinue()
        {
            guideType = GuideType.Type_Null;
            isGuiding = false;
            DestoryGuide(buttonAtt.gameObject);
            DestoryGuide(buttonJump.gameObject);
            for (int i = 0, l = transform.childCount; i < l; i++)
            {
                GameObject go = transform.GetChild(i).gameObject;
                if (go.name == guideButtonName)
                {
                    GameObject.Destroy(go);
                }
            }
            guideButton = null;
            guideMask.SetActive(false);
            GameController.Instance.ResumeGame();
        }

        /// <summary>
        /// Walks backwards so that destroying children does not disturb indices still to be
        /// visited. Every child not named "Image" is destroyed, including any such child that came
        /// with the button prefab.
        /// </summary>
        private void DestoryGuide(GameObject node)
        {
            for (int i = node.transform.childCount - 1; i >= 0; i--)
            {
                GameObject child = node.transform.GetChild(i).gameObject;
                if (child.name != "Image")
                {
                    GameObject.Destroy(child);
                }
            }
        }

        /// <summary>
        /// Adds two children to the node: a copy of the pooled hand effect (using the same spawn,
        /// copy and despawn pattern as CreateCollect) and a new hand image. The image ignores
        /// raycasts so presses reach the button beneath.
        /// </summary>
        public void ShowGuideHand(GameObject node, int type)
        {
            GameObject im = new GameObject();
            Image m = im.AddComponent<Image>();
            m.sprite = ImageLoad.Instance.NewSprite("GameUI/shouzhi");
            Transform spawnedHand = gameUIPool.Spawn("XinShouZhiYing");
            GameObjectExtendUtil.AddChildToParent(node, GameObject.Instantiate(spawnedHand.gameObject), null);
            gameUIPool.Despawn(spawnedHand);
            GameObjectExtendUtil.AddChildToParent(node, im, null);
            m.raycastTarget = false;

            Vector2 pos = new Vector2();
            Vector2 target = new Vector2();
            // The type sets the hand's rotation, start offset and bob direction. For example, type
            // 2 rotates it 90°, starts it at (100, 100) and moves it by (-30, -30). An unknown
            // type leaves both offsets at zero, so the hand sits at the centre and the tween moves
            // it nowhere.
            switch (type)
            {
                case 1:
                    pos = new Vector2(100, -100);
                    target = new Vector2(-30, 30);
                    break;
                case 2:
                    im.transform.localEulerAngles = new Vector3(0, 0, 90);
                    pos = new Vector2(100, 100);
                    target = new Vector2(-30, -30);
                    break;
                case 3:
                    im.transform.localEulerAngles = new Vector3(0, 0, 180);
                    pos = new Vector2(-100, 100);
                    target = new Vector2(30, -30);
                    break;
                case 4:
                    im.transform.localEulerAngles = new Vector3(0, 0, 270);
                    pos = new Vector2(-100, -100);
                    target = new Vector2(30, 30);
                    break;
            }

            im.transform.localPosition = pos;
            // A loop count of -1 with Yoyo bobs the hand back and forth until the object is
            // destroyed.
            im.transform.DOBlendableLocalMoveBy(target, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Toggles the attack, jump, magnet and shield buttons together, leaving the skill and prop
        /// buttons untouched.
        /// </summary>
        public void GuideActive(bool isShow)
        {
            buttonAtt.gameObject.SetActive(isShow);
            buttonJump.gameObject.SetActive(isShow);
            buttonMagnet.gameObject.SetActive(isShow);
            buttonShield.gameObject.SetActive(isShow);
        }
    }
}
