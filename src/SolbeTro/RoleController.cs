/*
 * Runs the player character of a side-scrolling runner. Init spawns the role model and skateboard
 * from a pool and attaches them under this object. Each physics step then moves a
 * CharacterController forward along +x at GameInfo's shared run speed, with gravity and whichever
 * special motion is active: hanging, sling, arc, path tween or glide. Input is only latched by
 * Jump and Attack, read and cleared in Update, and turned into motion in FixedUpdate, so the two
 * methods share moveDelta, curJumpCount and many state flags. Trigger callbacks pass collisions on
 * to items, obstacles and road markers. Timed effects such as shield, magnet and dash count down
 * in coroutines.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CustomET;
using DG.Tweening;
using PathologicalGames;
using UnityEngine.UI;
using SolbeTro;

namespace SolbeTro
{
    public class RoleController : MonoBehaviour
    {

        /// <summary>
        /// Set in Awake to the instance woken most recently; other classes reach the controller
        /// through it.
        /// </summary>
        public static RoleController Instance;

        [HideInInspector]
        public AnimatorManager animatorManager;
        [HideInInspector]
        public CharacterController character;

        [HideInInspector]
        public Transform SkateboardTran;
        [HideInInspector]
        public Transform SkateboardSkin;

        [HideInInspector]
        public SkinnedMeshRenderer[] actorSkins;

        [HideInInspector]
        public SkateboardMgr skateboardMgr;

        public GameObject HangPathBalloon;

        [HideInInspector]
        public RoleSkill roleSkill;

        [HideInInspector]
        public RoleParticle rolePartical;

        /// <summary>
        /// The pooled role model spawned in Init; ChangeRole despawns it and spawns a replacement.
        /// </summary>
        private Transform ActorRoleTrans;

        [HideInInspector]
        public RoleGlidingController roleGlidingController;

        private SpawnPool roleSp;

        /// <summary>
        /// Scale and rotation are saved in Init so ChangeRole can give a newly spawned model the
        /// same local transform.
        /// </summary>
        private Vector3 actorScale;
        private Quaternion actorRotation;

        /// <summary>
        /// Set whenever the role leaves the ground by a jump, drop, arc or path. The first
        /// grounded, downward step in FixedUpdate clears it and runs the one-time landing reset.
        /// </summary>
        private bool isNotAtLand;

        public int maxJumpTimes = 2; //一次最大跳跃次数
        public int curJumpCount; //当前跳跃次数
        [HideInInspector]
        public bool isAttacking;  //是否正在攻击
        /// <summary>
        /// Update treats this as a pending attack request, like isTouchAttack. It is cleared when
        /// an air attack or a second jump starts.
        /// </summary>
        private bool jumpN2AttackEnabled; //是否跳2段启动空中攻击
        [HideInInspector]
        public bool isGotoTarget; //是否正在进行目标位移
        /// <summary>
        /// False from GoToTarget or TreadMons until the landing reset; while it is false, the drop
        /// animation is suppressed.
        /// </summary>
        [HideInInspector]
        public bool isGotoTargetEnd = true; //是否进行目标位移已结束
        [HideInInspector]
        public bool isTreadMonsTarget; //是否踩踏怪物目标位移
        [HideInInspector]
        public bool isGotoDistantPlace; //是否正在进行远距离抛物线位移
        private bool isSilkSkill;
        [HideInInspector]
        public bool isHanging; //是否正在悬挂
        /// <summary>
        /// Counts jump presses during one hang. Only the first press, when the count becomes 1,
        /// applies hangJumpDelta. It is reset on landing, in HangExit for forward hangs, and in
        /// Hang when the jump x is not negative.
        /// </summary>
        private int hangJumpCount;
        [HideInInspector]
        public bool isBounce; //是否正在弹到悬挂对面
        /// <summary>
        /// False while bouncing back across a hang. While false, FixedUpdate does not reassign the
        /// full ground run speed to moveDelta.x.
        /// </summary>
        [HideInInspector]
        public bool isBounceDownToRoad = true; //是否正在弹到路面
        [HideInInspector]
        public bool isGoingPath; //是否正在路径
        [HideInInspector]
        public bool isTouchDeadLine;  //角色是否接触到死亡线
        [HideInInspector]
        public bool isMoveToRoad; //是否正在移动到路上
        [HideInInspector]
        public bool isSling;
        [HideInInspector]
        public bool isEndSling = true;
        /// <summary>
        /// Counts jump presses during a sling; only the first copies slingJumpDelta into moveDelta.
        /// GoSling and StopSling reset it.
        /// </summary>
        private int SlingJumpCount;
        [HideInInspector]
        public bool isSlide;
        [HideInInspector]
        public bool isStrop;

        [HideInInspector]
        public float rebornSpeed = 0;
        public float jumpVelocity; //初次跳跃力度
        public float secondJumpVelocity; //二段跳跃力度
        public float multiJumpVelocity; //多段跳跃力度
        public float jumpGraity; //跳跃重力
        public float secondJumpGraity; //二段跳跃重力
        public float multiJumpGraity; //多段跳跃重力
        /// <summary>
        /// Rate per second at which curGraity climbs back toward originGraity while hanging, after
        /// Hang has set it to 0.
        /// </summary>
        public float hangDownGraityChangeSpeed;
        /// <summary>
        /// Air attacks used since the last landing or jump, compared with onceJumpMaxAttackTimes.
        /// The first jump allows 2; the second jump and silk jumps allow 1.
        /// </summary>
        private int thisJumpAttackTimesCount;
        private int onceJumpMaxAttackTimes = 2;
        [HideInInspector]
        public bool isFly; //是否处于飞行状态
        [HideInInspector]
        public bool isDash; //是否处于冲刺状态
        [HideInInspector]
        public bool isStay;
        public bool isStartRun;
        /// <summary>
        /// Input latches set by Jump and Attack and cleared by Update. Many state changes also
        /// clear them so that a press made earlier does not fire later.
        /// </summary>
        [HideInInspector]
        public bool isTouchJump;
        [HideInInspector]
        public bool isTouchAttack;
        private AudioSource playerHurtAudio;
        private bool isEffect;

        [HideInInspector]
        public bool isCameraMove = true;

        public bool isStopRun;
        [HideInInspector]
        public bool isDead;
        [HideInInspector]
        public bool isDying;
        private bool isAbsorb;

        private float runPartTime;
        private float timeJump;
        /// <summary>
        /// Seconds of magnet left. IEMagnet counts it down, and Magnet(float) ignores requests
        /// shorter than this value.
        /// </summary>
        public float timeMagnet;
        private float timeMultiply;
        private float timeFly;
        private float timeShield;
        private float timeOneceShield;
        [HideInInspector]
        public bool isMagnet;
        [HideInInspector]
        public bool isSprint;
        [HideInInspector]
        public bool isShield;
        [HideInInspector]
        public bool isOneceShield;
        private bool isDoubleJump;
        private bool isMultiply;
        private bool withSkateboard;
        [HideInInspector]
        public int CurRoleId;
        [HideInInspector]
        public bool WithPartner;
        /// <summary>
        /// A single rescue granted by AddDragFromPitChance. TouchDeadLine consumes it to skip the
        /// HP loss.
        /// </summary>
        private bool theresDragFromPitChance;
        /// <summary>
        /// True while rebornEvent drags the role back to the road. FixedUpdate stops after updating
        /// the camera, and TouchDeadLine ignores further contacts.
        /// </summary>
        private bool isDragRoleToRoad;

        /// <summary>
        /// Rolling window of the CharacterController bounds centre y over the last three
        /// FixedUpdate steps. Index 0 is the oldest. OnTriggerEnter uses it to tell whether the
        /// role was above an obstacle before the overlap began.
        /// </summary>
        private List<float> charactorCenter3Frame;
        [HideInInspector]
        public bool RoleIsOverPit;

        //碎片触发避开伤害状态trriger
        [HideInInspector]
        private bool isAvoidInjuryState;

        private ItemBase item;
        private ObstacleBase obstacle;
        private RoadTriggerPointBase roadTriggerPoint;

        /// <summary>
        /// Safe point chosen by MoveRoleToRoad; the role is either teleported there or the point is
        /// handed to rebornEvent.
        /// </summary>
        private Vector3 rebornSafePos = Vector3.zero; //角色接触死亡线后下一个切换安全点
        /// <summary>
        /// Helper component added lazily by AvoidInjuryTrigger and reused for every later hit.
        /// </summary>
        private IEnumeratorUtil avoidInjuryIE;

        /// <summary>
        /// Handler stored by AddDragFromPitChance. MoveRoleToRoad calls it at most once and then
        /// sets it to null.
        /// </summary>
        private event rebornHandle rebornEvent;

        /// <summary>
        /// Start point, end point and curve offset of the arc used by GoToTarget, TreadMons and
        /// GoToDistantPlace. Each of these methods overwrites the initial values before FixedUpdate
        /// reads them.
        /// </summary>
        private Vector3 sunrise = new Vector3(0f, 4f, 0f);
        private Vector3 sunset = new Vector3(4f, 0f, 0f);
        private Vector3 centerDelta;
        private float startTime;
        private float runSpeedTemp;
        [HideInInspector]
        public Vector3 originalRolePos;

        /// <summary>
        /// Motion vector for this step. x is set to curRunSpeed * Time.deltaTime and y is lowered
        /// by gravity each step, and Move then scales the whole vector by Time.deltaTime again.
        /// Example: speed 10 and deltaTime 0.02 give x = 0.2 and a step of 0.004.
        /// </summary>
        public Vector3 moveDelta = Vector3.zero;

        /// <summary>
        /// Copied into moveDelta on the first jump of a hang; its x sign chooses a bounce back
        /// (negative) or a drop forward to the road.
        /// </summary>
        private Vector3 hangJumpDelta = Vector3.zero;
        private Vector3 slingJumpDelta = Vector3.zero;
        /// <summary>
        /// Added to moveDelta at one fiftieth per physics step while isHanging is true.
        /// </summary>
        private Vector3 hangAcceleration = Vector3.zero;

        /// <summary>
        /// Seconds an arc lasts. Progress is (Time.time - startTime) / journeyTime, so 0.5 s into a
        /// 1 s arc gives 0.5.
        /// </summary>
        private float journeyTime = 1f; //travle time

        private Vector3 neaestFlyDownPos = Vector3.zero;

        /// <summary>
        /// Set between FastRun and StopFastRun; it suppresses the drop animation while falling.
        /// </summary>
        private bool isFastRun;

        /// <summary>
        /// Subscribes to GameInfo's pause event while enabled; OnDisable removes the handler again.
        /// </summary>
        private void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        private void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        /// <summary>
        /// Pausing freezes every DOTween tween targeting this transform, such as paths, sling
        /// moves, FlyPrelude moves and scale-ins, and resuming restarts them.
        /// </summary>
        private void PauseEvent(bool pause)
        {
            if (pause)
            {
                transform.DOPause();
            } else
            {
                transform.DOPlay();
            }
        }

        /// <summary>
        /// The frame list is created here because FixedUpdate adds to it from the first step on.
        /// </summary>
        void Awake()
        {
            Instance = this;
            charactorCenter3Frame = new List<float>();
        }

        /// <summary>
        /// Must run before Born or the first FixedUpdate, because it assigns character,
        /// animatorManager, skateboardMgr and the added RoleSkill, RoleGlidingController and
        /// RoleParticle components. Both spawned transforms are parented here with unit scale; the
        /// model is turned 90 degrees about y and dressed with the current role's outfit.
        /// </summary>
        public void Init()
        {
            RoleIsOverPit = false;
            roleSp = PoolManager.Pools["CharactersPool"];
            CurRoleId = RoleModel.Instance.GetCurRoleInfo().Id;
            ActorRoleTrans = roleSp.Spawn(RoleModel.Instance.GetCurRoleInfo().PrefabName);
            // True only when the spawned model's name contains "dxm_MX".
            withSkateboard = ActorRoleTrans.name.Contains("dxm_MX") && true;
            SkateboardTran = roleSp.Spawn("Skateboard");
            HangPathBalloon.SetActive(false);
            HangPathBalloon.GetComponent<HangPropAnim>().Idle();

            skateboardMgr = SkateboardTran.GetComponent<SkateboardMgr>();
            // Gender is chosen by whether the model's first child name contains "woman";
            // ChangeRole repeats the same test.
            skateboardMgr.Init((ActorRoleTrans.GetChild(0).name.Contains("woman")) ? RoleGender.Female : RoleGender.Male);

            ActorRoleTrans.SetParent(transform);
            SkateboardTran.SetParent(transform);
            actorScale = Vector3.one;
            ActorRoleTrans.localScale = actorScale;
            SkateboardTran.localScale = actorScale;
            actorRotation = Quaternion.Euler(0, 90f, 0);
            ActorRoleTrans.localRotation = actorRotation;
            ActorRoleTrans.GetComponent<RoleDressManager>().InitRoleDress(DressModel.Instance.GetWearDress(RoleModel.Instance.CurRoleId));

            animatorManager = ActorRoleTrans.GetComponent<AnimatorManager>();
            animatorManager.Init();
            roleSkill = gameObject.AddComponent<RoleSkill>().Init();

            roleGlidingController = gameObject.AddComponent<RoleGlidingController>().Init();

            actorSkins = ActorRoleTrans.GetComponentsInChildren<SkinnedMeshRenderer>();

            character = GetComponent<CharacterController>();

            SkateboardSkin = SkateboardTran.GetComponentInChildren<SkinnedMeshRenderer>().transform;

            isStartRun = false;
            rolePartical = gameObject.AddComponent<RoleParticle>().InitParticle();
        }

        public void SetActorSkin(bool show)
        {
        }


        /// <summary>
        /// The road checks form one if/else chain: dead line, then road trigger points, then pit
        /// marker. Item trigger points are handled on their own. Everything after the
        /// isDead/isTouchDeadLine guard is skipped for a dead role or one already falling off the
        /// road.
        /// </summary>
        void OnTriggerEnter(Collider col)
        {
            // Road trigger points fire while flying only when their parent has a PathProp.
            if (col.CompareTag("RoadDeadLine"))
            {
                TouchDeadLine();
            }
            else if (col.CompareTag("RoadTriggerPoint") && (col.transform.parent.GetComponent<PathProp>() != null || !isFly))
            {
                roadTriggerPoint = col.GetComponent<RoadTriggerPointBase>();
                if (roadTriggerPoint != null)
                    roadTriggerPoint.TriggerPointEnter(character);

            }
            else if (col.CompareTag("RoadPitSign"))
            {
                RoleIsOverPit = true;
            }
            // Item trigger points are notified even while dead, since this block comes before the
            // guard.
            if (col.CompareTag("ItemTrrigerPoint"))
            {
                ItemTrrigerPoint itt;

                if ((itt = col.transform.GetComponent<ItemTrrigerPoint>()) != null)
                {
                    itt.TrrigerEnter();
                }
            }
            // Items, obstacle outside colliders and attack colliders are ignored while dead or
            // after touching the dead line until the role is back on the road.
            if (isDead || isTouchDeadLine) return;
            if (col.CompareTag("Item"))
            {
                if (isFly) return;
                // While flying, items are skipped entirely, as are items already being absorbed,
                // for example by the magnet.
                item = col.transform.FindComponentInParents<ItemBase>();
                if (item != null)
                {
                    if (item.isUseAbsorbing) return;

                    obstacle = col.transform.FindComponentInParents<ObstacleBase>();
                    if (obstacle != null)
                    {
                        // Tread test: the oldest stored centre minus half the controller height
                        // gives the role's bottom three steps ago; the role must have been above
                        // the collider top and now be falling. Example: centre 2.0 and height 1
                        // give 1.5; collider centre 1.0 and size 0.8 give top 1.4; 1.5 > 1.4
                        // counts as a tread.
                        if (charactorCenter3Frame[0] - 0.5f * character.bounds.size.y > col.bounds.center.y + 0.5f * (col.bounds.size.y) && obstacle.isCanTread
                            && moveDelta.y < 0)
                        {
                            // Gravity is set back to its original value, since a jump or hang may
                            // have changed it, before the tread bounce that MonsterCheck starts.
                            MonoSingletonBase<GameInfo>.Instance.curGraity = MonoSingletonBase<GameInfo>.Instance.originGraity;
                            obstacle.BeTread();
                            MonsterCheck.Instance.TreadMonster();
                            return;
                        }
                        // An active shield of either kind absorbs only obstacles that can hurt the
                        // role. Other obstacles fall through to GetItem like plain items.
                        if ((isOneceShield || isShield) && obstacle.canHurtRole)
                        {
                            obstacle.TouchPlayerShield();
                            return;
                        }
                    }
                    // Reached by plain items and by obstacles that were neither trodden on nor
                    // blocked by a shield.
                    item.GetItem();
                }
            }
            else if (col.CompareTag("ItemOutside"))
            {
                // Outside and attack colliders only notify the owning obstacle; they give no item
                // and do no damage here.
                ObstacleBase obj = col.transform.FindComponentInParents<ObstacleBase>();
                if (obj != null) obj.FindCollider();
            }
            else if (col.CompareTag("ItemAttack"))
            {
                ObstacleBase obj = col.transform.FindComponentInParents<ObstacleBase>();
                if (obj != null) obj.AttackCollider();
            }

        }

        /// <summary>
        /// Unlike OnTriggerEnter, trigger-point exits are skipped whenever flying, with no PathProp
        /// exception.
        /// </summary>
        void OnTriggerExit(Collider col)
        {
            // Leaving an item collider calls ExitItem under the same flying and absorbing checks
            // as on enter.
            if (col.CompareTag("RoadTriggerPoint") && !isFly)
            {
                roadTriggerPoint = col.GetComponent<RoadTriggerPointBase>();
                if (roadTriggerPoint != null)
                    roadTriggerPoint.TriggerPointExit(character);
            }
            else if (col.CompareTag("RoadPitSign"))
            {
                RoleIsOverPit = false;
            }
            else if (col.CompareTag("Item"))
            {
                if (isFly) return;
                item = col.transform.FindComponentInParents<ItemBase>();
                if (item != null)
                {
                    if (item.isUseAbsorbing) return;
                    item.ExitItem();
                }
            }
        }
        /// <summary>
        /// Starts a run after Init. The model and board are placed at local zero, the start
        /// animations run, and the board skin is hidden; FisrtStartRun then shows it again after a
        /// short wait.
        /// </summary>
        public void Born()
        {
            System.GC.Collect();
            animatorManager.transform.localPosition = new Vector3(0, 0, 0);
            skateboardMgr.transform.localPosition = new Vector3(0, 0, 0);
            skateboardMgr.StartGame();
            animatorManager.StartGame();
            Invoke("PlayStartGameParticle", 0.05f);
            SetActorSkin(false);
            SkateboardSkin.gameObject.SetActive(false);

            StartCoroutine(FisrtStartRun());

            AudioManger.Instance.PlaySoundByName(RoleModel.Instance.GetCurRoleInfo().SoundGame);
        }

        /// <summary>
        /// The camera either ends its intro animation or the mission tips are shown. After 0.2 s
        /// the board skin is shown, and the coroutine waits for the animator to report forward
        /// movement before it unpauses non-common fight types and marks the run started.
        /// </summary>
        private IEnumerator FisrtStartRun()
        {
            if (isCameraMove)
            {
                CameraMgr.Instance.StopStartGameCameraAni();
                CameraMgr.Instance.onStart = true;
            }
            else
            {
                GameUIControl.Instance.ShowMissionTips();
            }
            yield return new WaitForSeconds(0.2f);

            SetActorSkin(true);
            SkateboardSkin.gameObject.SetActive(true);
            skateboardMgr.HideSkateboard();

            // Checks once per frame until the start animation sets IsMoveForward.
            while (!animatorManager.IsMoveForward)
            {
                yield return new WaitForEndOfFrame();
            }
            Invoke("DelayPlayBgMusic", 0f);
            if (GlobalVarMgr.CurFightType != FightType.common)
            {
                MonoSingletonBase<GameInfo>.Instance.IsPause = false;
            }
            roleSkill.ResetRecoverHpCool();
            isStartRun = true;
            skateboardMgr.HideSkateboard();
            // -0.11 is the model's local height when running without the board; StopGoPath and
            // DashIE restore the same offset, and board modes use 0.
            animatorManager.transform.localPosition = new Vector3(0, -0.11f, 0);

            PartnerController.Instance.CheckAutoSkill();
            PartnerController.Instance.ResetSkillCoolingTime();
            // One stored shield prop is spent at the start as a one-hit shield. EndOneceShield
            // spends the next one when that shield breaks.
            int shieldNum = MonoSingletonBase<GameInfo>.Instance.PropCheck.Shield;
            roleSkill.CheckStartGameBeikeng();
            if (shieldNum > 0)
            {
                OneceShield();
                MonoSingletonBase<GameInfo>.Instance.PropCheck.Shield--;
            }
            yield return new WaitForSeconds(0.5f);
        }

        private void DelayPlayBgMusic()
        {
            AudioManger.Instance.PlayMusic(AudioManger.MusicName.BG_Game);
        }
        private void PlayStartGameParticle()
        {
            rolePartical.PlayStartGameParticle();
        }
        public void StartRun()
        {
            isStartRun = true;
            animatorManager.Run();
        }

        /// <summary>
        /// Update calls this every frame while isDying, so death is delayed until the role stands
        /// on ground outside any fly, slide, arc or path motion. Gliding is switched off before the
        /// controller is told about the death.
        /// </summary>
        public void CheckDie()
        {
            if (!character.isGrounded || isFly || isSlide || isGotoTarget || isGoingPath || isGotoDistantPlace)
                return;
            if (roleGlidingController.IsGliding)
            {
                roleGlidingController.CanGliding = false;
            }
            isDying = false;
            GameController.Instance.Die(false);
        }

        /// <summary>
        /// Pausing the game stops FixedUpdate's motion. isDead makes Update and the item triggers
        /// ignore input and collisions until Reborn.
        /// </summary>
        public void Die()
        {
            isDead = true;
            isTouchJump = false;
            isTouchAttack = false;
            rolePartical.DeadParticle(true);
            MonoSingletonBase<GameInfo>.Instance.IsPause = true;
            animatorManager.IsDead = true;
        }

        /// <summary>
        /// Clears the death state and grants a 1-second shield without particles. Outside boss
        /// space the run speed returns to its starting value, and tmpRunSpeed follows it.
        /// distance1000 is zeroed so the distance-based speed-up restarts its count.
        /// </summary>
        public void Reborn(bool rebornFly = false)
        {
            isDead = false;
            isStopRun = false;
            animatorManager.IsDead = false;
            MonoSingletonBase<GameInfo>.Instance.IsPause = false;
            // Does nothing if a shield is already active, or if 1 is less than the timeShield left
            // from an earlier shield.
            Shield(1, false);
            rolePartical.DeadParticle(false);
            rolePartical.RebornParticle(true);
            if (!MonoSingletonBase<GameInfo>.Instance.isBossSpace)
            {
                MonoSingletonBase<GameInfo>.Instance.curRunSpeed = MonoSingletonBase<GameInfo>.Instance.origRunSpeed;
            }
            MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed = MonoSingletonBase<GameInfo>.Instance.curRunSpeed;
            MonoSingletonBase<GameInfo>.Instance.distance1000 = 0f;
        }

        /// <summary>
        /// Runs when the role stops moving forward: the run animation is switched off and both
        /// cameras re-aim.
        /// </summary>
        public void Stay()
        {
            animatorManager.IsMoveForward = false;
            CameraFollow.instace.AdjustCameraPos();
            NavigationFollow.instace.AdjustCameraPos();
        }

        /// <summary>
        /// The immunity window starts before HP is lowered, so further hits inside it are ignored.
        /// HP is only reduced here; death is decided elsewhere.
        /// </summary>
        public void GetHurt(int hurt)
        {
            if (isAvoidInjuryState) return;
            AvoidInjuryTrigger();
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp -= hurt;
            TouchObstacle(true);
        }

        /// <summary>
        /// Each hit stops the helper's previous run and starts a new one with callbacks that set
        /// and then clear isAvoidInjuryState, so the window restarts from the latest hit.
        /// </summary>
        public void AvoidInjuryTrigger()
        {
            if (avoidInjuryIE == null)
            {
                avoidInjuryIE = this.gameObject.AddComponent<IEnumeratorUtil>();
            }

            avoidInjuryIE.StopUtilCoroutine();

            avoidInjuryIE.StartUtilCoroutine(2f, 0f, () =>
            {
                isAvoidInjuryState = true;
            }, null, () =>
            {
                isAvoidInjuryState = false;
            },false);
        }

        /// <summary>
        /// Swaps the role model while keeping its local position, scale and rotation. Role ids are
        /// 1-based: roleId 3 spawns RoleList[2]. The new animator is initialised and put into
        /// gliding or running to match the current state, and the skateboard is set up again for
        /// the new model's gender.
        /// </summary>
        public void ChangeRole(int roleId)
        {
            if (roleSp == null)
            {
                roleSp = PoolManager.Pools["CharactersPool"];
            }
            // Read before the old model is despawned, because the reference is replaced right
            // after.
            Vector3 localPosition = ActorRoleTrans.localPosition;
            if (roleSp.IsSpawned(ActorRoleTrans))
            {
                roleSp.Despawn(ActorRoleTrans);
            }
            CurRoleId = roleId;
            ActorRoleTrans = roleSp.Spawn(RoleModel.Instance.RoleList[roleId - 1].PrefabName);

            ActorRoleTrans.SetParent(transform);
            ActorRoleTrans.localScale = actorScale;
            ActorRoleTrans.localRotation = actorRotation;
            ActorRoleTrans.localPosition = localPosition;
            rolePartical.SetRoleParticle(roleId);
            animatorManager = ActorRoleTrans.GetComponent<AnimatorManager>();
            animatorManager.Init();

            // IsGlide is used only while the glide controller reports gliding; otherwise the fresh
            // animator starts in the run state.
            if (roleGlidingController.IsGliding)
            {
                animatorManager.IsGlide = true;
            }
            else
            {
                animatorManager.Run();
            }
            rolePartical.RebornParticle(true);

            skateboardMgr.Init((ActorRoleTrans.GetChild(0).name.Contains("woman")) ? RoleGender.Female : RoleGender.Male,false);
        }

        public void ResetRole()
        {
            ChangeRole(RoleModel.Instance.GetCurRoleInfo().Id);
        }

        /// <summary>
        /// Physics step. It records the height window and glide timers even while paused, then
        /// handles the special cases in a fixed order: boss reward, win, camera, drag, path, sling,
        /// arc, distant arc. After those come hanging, air and ground logic, the horizontal speed
        /// choice, the actual Move, the stay check and distance-based speed-up.
        /// </summary>
        void FixedUpdate()
        {
            // Keeps at most three entries: once full, the oldest is removed before the newest is
            // added.
            if (charactorCenter3Frame.Count < 3)
            {
                charactorCenter3Frame.Add(character.bounds.center.y);
            }
            else
            {
                charactorCenter3Frame.RemoveAt(0);
                charactorCenter3Frame.Add(character.bounds.center.y);
            }

            GameInfo gameInfo = MonoSingletonBase<GameInfo>.Instance;
            // Glide cooldown and availability keep updating even while paused or stopped, because
            // they run before the early return.
            roleGlidingController.UpdateCDTime();
            roleGlidingController.UpdateCanGliding();

            if (gameInfo.IsPause || isStopRun || gameInfo.isSpecialSpaceDisappear) return;

            // During the boss reward time the role only runs forward under gravity; input, camera
            // and state logic are skipped.
            if (gameInfo.isBossSpace && gameInfo.isBossSpaceRewardTime)
            {
                moveDelta.x = gameInfo.curRunSpeed * Time.deltaTime;
                moveDelta.y -= gameInfo.curGraity * Time.deltaTime;
                character.Move(moveDelta * Time.deltaTime);

                return;
            }

            // After a win the role keeps running forward under gravity with the partner following
            // and plays the run animation whenever grounded.
            if (gameInfo.IsWin)
            {
                PartnerController.Instance.UpdatePartnerPos(this.transform.position);
                moveDelta.x = gameInfo.curRunSpeed * Time.deltaTime;
                moveDelta.y -= gameInfo.curGraity * Time.deltaTime;
                character.Move(moveDelta * Time.deltaTime);
                if (character.isGrounded)
                {
                    animatorManager.Run();
                }
                return;
            }

            // After a teleport to a safe point the cameras snap to the role once instead of
            // easing.
            if (isMoveToRoad) //角色接触死亡线后掉到安全点
            {
                isMoveToRoad = false;
                CameraFollow.instace.AdjustCameraPosInstantly(transform.position);
                NavigationFollow.instace.AdjustCameraPosInstantly(transform.position);
            }
            else
            {
                CameraFollow.instace.UpdatePos(transform.position,character.isGrounded);
                NavigationFollow.instace.UpdatePos(transform.position, character.isGrounded);
            }

            // While being dragged back, the camera has already updated but the role and partner do
            // not move.
            if (isDragRoleToRoad) return;

            PartnerController.Instance.UpdatePartnerPos(this.transform.position);

            animatorManager.IsGround = character.isGrounded;
            // Path motion is driven by a tween or spline on the transform, so no physics movement
            // is applied.
            if (isGoingPath)
            {
                return;
            }
            // While attached (isSling) the parent and the DOLocalMove tween place the role. After
            // LeaveSling the role falls under gravity until it lands, and StopSling then ends the
            // sling state.
            if (isSling || !isEndSling)
            {
                if (!isSling)
                {
                    moveDelta.y -= gameInfo.curGraity * Time.deltaTime;
                    character.Move(moveDelta * Time.deltaTime);
                    if (character.isGrounded)
                    {
                        StopSling();
                    }
                }

                return;
            }
            // Arc: both ends are taken relative to a centre lowered by centerDelta and
            // interpolated with Slerp, which bends the path upward. Example: sunrise (0,0,0),
            // sunset (4,0,0) and curve 0.1 give centre (2,-0.1,0). Slerp clamps progress to [0,1],
            // so the role ends on the target.
            if (isGotoTarget)
            {
                Vector3 centre = (sunrise + sunset) * 0.5f;
                centre -= centerDelta;
                Vector3 riseRelCenter = sunrise - centre;
                Vector3 setRelCenter = sunset - centre;
                float fracComplete = (Time.time - startTime) / journeyTime;
                transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);
                transform.position += centre;
                if (fracComplete >= 1.0f)
                {
                    // A tread arc keeps its vertical speed when it ends, while other arcs stop
                    // vertical motion.
                    if (!isTreadMonsTarget)
                    {
                        moveDelta.y = 0f;
                    }
                    gameInfo.curGraity = gameInfo.originGraity;
                    isGotoTarget = false;
                    isTouchJump = false;
                    isTouchAttack = false;
                    animatorManager.SetSpringState(false);
                    animatorManager.SetSpeed(1f);
                    CameraFollow.instace.AdjustCameraPos();
                }
                // A zero Move lets the CharacterController refresh isGrounded and velocity while
                // the transform is placed directly.
                character.Move(Vector3.zero);

                return;
            }

            // Distant-place arc. When it finishes, the stop call comes before the last position is
            // written, and this final step skips the second return check.
            if (isGotoDistantPlace)
            {
                Vector3 centre = (sunrise + sunset) * 0.5f;
                centre -= centerDelta;
                Vector3 riseRelCenter = sunrise - centre;
                Vector3 setRelCenter = sunset - centre;
                float fracComplete = (Time.time - startTime) / journeyTime;
                if (fracComplete >= 1.0f)
                    StopGoToDistantPlace();
                transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);
                // An extra offset grows with progress: at 1.0 the role sits 0.35 units behind and
                // 0.65 below the slerped end point.
                transform.position += (centre - (new Vector3(0.35f, 0.65f, 0f) * fracComplete));
                return;
            }

            // Hanging adds hangAcceleration at one fiftieth per step and ramps gravity back from 0
            // at hangDownGraityChangeSpeed per second, stopping once it reaches originGraity.
            if (isHanging)
            {
                moveDelta += hangAcceleration / 50f;
                if (gameInfo.curGraity < gameInfo.originGraity)
                {
                    gameInfo.curGraity += hangDownGraityChangeSpeed * Time.deltaTime;
                }
            }

            // In the air the glide controller handles vertical motion while gliding; otherwise
            // gravity lowers moveDelta.y.
            if (!character.isGrounded)
            {
                if (roleGlidingController.IsGliding)
                {
                    roleGlidingController.LogicGliding();
                }
                else
                {
                    moveDelta.y -= gameInfo.curGraity * Time.deltaTime;
                }
                // An attack holds height: any vertical speed below 1, falling included, is set to
                // 0, while a faster rise continues. Flying always zeroes it.
                if (isAttacking)
                {
                    if (moveDelta.y < 1f)
                        moveDelta.y = 0;
                }
                else if (isFly)
                {
                    moveDelta.y = 0f;
                }

                // The drop animation plays only after walking off an edge without jumping, when
                // falling faster than 1, outside strop, arcs, dead-line recovery, fast run and
                // reward space.
                if (gameInfo.isRewardSpace)
                {
                }
                else if (curJumpCount == 0 && moveDelta.y < -1f && !isStrop && isGotoTargetEnd && !isTouchDeadLine 
                    && !isFastRun)
                {
                    isNotAtLand = true;
                    animatorManager.Drop();
                }
            }
            else
            {
                // Ground handling runs only when moving down, so the first step of a jump is not
                // undone. Jump count, air attacks and gravity reset on every grounded step, and
                // the dust, camera and hang/bounce cleanup runs once per landing through
                // isNotAtLand.
                if (moveDelta.y < 0)
                {
                    if (isNotAtLand)
                    {
                        isNotAtLand = false;
                        rolePartical.PlayDustParticle();
                        CameraFollow.instace.AdjustCameraPos();
                        NavigationFollow.instace.AdjustCameraPos();
                        moveDelta.y = 0;
                        animatorManager.ResetDrop();
                        isBounce = false;
                        isBounceDownToRoad = true;
                        isHanging = false;
                        isGotoTargetEnd = true;
                        animatorManager.IsBounce = false;
                        hangJumpCount = 0;
                    }
                    gameInfo.curGraity = gameInfo.originGraity;
                    curJumpCount = 0;
                    thisJumpAttackTimesCount = 0;

                    // A dead role stops running once it reaches the ground.
                    if (isDead)
                    {
                        isStopRun = true;
                    }

                }
            }

            // Horizontal speed: gliding in reward space gives 2x and gliding elsewhere 1.5x;
            // outside special space, airborne and not hanging gives 0.8x; otherwise full speed
            // when not hanging and not bouncing back. Hanging or a back-bounce keeps the previous
            // x. Example: speed 10 gives 20, 15, 8 or 10.
            if (gameInfo.isRewardSpace && roleGlidingController.IsGliding)
            {
                moveDelta.x = gameInfo.curRunSpeed * 2f * Time.deltaTime;
            }
            else if (roleGlidingController.IsGliding)
            {
                moveDelta.x = gameInfo.curRunSpeed * 1.5f * Time.deltaTime;
            }
            else if (!isHanging && !character.isGrounded && !MonoSingletonBase<GameInfo>.Instance.isSpecialSpace)
                moveDelta.x = gameInfo.curRunSpeed * 0.8f * Time.deltaTime;
            else if (!isHanging && isBounceDownToRoad)
                moveDelta.x = gameInfo.curRunSpeed * Time.deltaTime;

            character.Move(moveDelta * Time.deltaTime);

            // Forward velocity below 0.02 counts as blocked. Stay and the camera flags run once on
            // entering that state and are cleared as soon as the role moves again.
            if (character.velocity.x < 0.02)
            {
                if (!isStay)
                {
                    isStay = true;
                    Stay();
                    CameraFollow.instace.isRoleStay = true;
                    NavigationFollow.instace.isRoleStay = true;
                }
            }
            else
            {
                isStay = false;
                animatorManager.IsMoveForward = true;
                CameraFollow.instace.isRoleStay = false;
                NavigationFollow.instace.isRoleStay = false;
            }

            // Falling below y = -50 is handled like touching the dead line.
            if (transform.position.y < -50)
            {
                TouchDeadLine();
            }

            // Distance grows by a tenth of forward velocity per step, and not while blocked or in
            // special spaces.
            if (!isStay && !gameInfo.isSpecialSpace)
            {
                gameInfo.Distance += character.velocity.x / 10f;
                // In these fight types, beyond the configured minimum distance, the integer part
                // of forward velocity builds up in distance1000. Each time it passes 1000, 1000 is
                // taken off and the configured increment is added to both curRunSpeed and
                // tmpRunSpeed. Example: velocity 12 adds 12 per step, about 84 steps per increase.
                if (GlobalVarMgr.CurFightType == FightType.findGem || GlobalVarMgr.CurFightType == FightType.overLess)
                {
                    int minDis = CsvDataBase<RunSceneConfigData>.Instance.GetMinDistanceNotAdd(GameInfo.GetRunSceneConfigDataId());
                    if (gameInfo.Distance > minDis)
                    {
                        gameInfo.distance1000 += (int)character.velocity.x;
                        if (gameInfo.distance1000 > 1000f)
                        {
                            gameInfo.distance1000 -= 1000f;
                            // The increment is added while curRunSpeed is below maxRunSpeed. On
                            // the first threshold after it reaches or passes the max, both speeds
                            // are set to maxRunSpeed. tmpRunSpeed moves with it so that dash and
                            // fast-run restores include the gain.
                            if (gameInfo.curRunSpeed < gameInfo.maxRunSpeed)
                            {
                                gameInfo.tmpRunSpeed += CsvDataBase<RunSceneConfigData>.Instance.GetEachAddSpeed(GameInfo.GetRunSceneConfigDataId());
                                gameInfo.curRunSpeed += CsvDataBase<RunSceneConfigData>.Instance.GetEachAddSpeed(GameInfo.GetRunSceneConfigDataId());
                            }
                            else
                            {
                                gameInfo.tmpRunSpeed = gameInfo.maxRunSpeed;
                                gameInfo.curRunSpeed = gameInfo.maxRunSpeed;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads and clears the input latches. Flying and dying throw pending input away. Boss
        /// reward time, paths and arcs return early but leave the latches set; StopGoPath and the
        /// end of an arc clear them.
        /// </summary>
        void Update()
        {
            GameInfo gameInfo = MonoSingletonBase<GameInfo>.Instance;
            if (gameInfo.IsPause || gameInfo.IsWin || isDead || gameInfo.isSpecialSpaceDisappear) return;
            if (isFly)
            {
                isTouchJump = false;
                isTouchAttack = false;
                return;
            }
            // While dying, only the grounded death check runs.
            if (isDying)
            {
                CheckDie();
                isTouchAttack = false;
                isTouchJump = false;
                return;
            }
            if (gameInfo.isBossSpace && gameInfo.isBossSpaceRewardTime)
            {
                return;
            }
            if (isGoingPath || isGotoTarget) return;
            // An attack is started by a tap or a pending jumpN2AttackEnabled request. Tap input is
            // dropped during a back-bounce or while a sling has not ended.
            if (isTouchAttack || jumpN2AttackEnabled)
            {
                isTouchAttack = false;
                if (isBounce || !isEndSling) return;
                // Air attacks need the role not to be mid-attack and count toward the per-jump
                // limit. Ground attacks start whenever the count is under the limit and do not
                // raise it; the count resets on landing anyway.
                if (thisJumpAttackTimesCount < onceJumpMaxAttackTimes)
                {
                    if (!character.isGrounded)
                    {
                        if (!isAttacking)
                        {
                            thisJumpAttackTimesCount++;
                            jumpN2AttackEnabled = false;
                            animatorManager.ResetAttackState();
                            animatorManager.Attack();
                            if (gameInfo.isEnlargeSpace)
                            {
                                EnlargeSpaceCheck.Instance.AttackSSItem();
                            }
                            else
                            {
                                MonsterCheck.Instance.AttackMonster();
                            }
                        }
                    }
                    else
                    {
                        // The attack goes to enlarge-space items or to monsters, depending on the
                        // space.
                        animatorManager.Attack();
                        if (gameInfo.isEnlargeSpace)
                        {
                            EnlargeSpaceCheck.Instance.AttackSSItem();
                        }
                        else
                        {
                            MonsterCheck.Instance.AttackMonster();
                        }
                    }
                }
            }

            // A jump press goes, in order, to the sling, the hang, or normal, second or silk jumps
            // by curJumpCount; with no press, the glide controller handles held touch.
            if (isTouchJump)
            {
                isTouchJump = false;
                // In a sling, only the first press sets moveDelta to slingJumpDelta. LeaveSling
                // acts only while still attached, so later presses during the fall do nothing.
                if (isSling || !isEndSling)
                {
                    SlingJumpCount++;
                    if(SlingJumpCount<2)
                        moveDelta = slingJumpDelta;
                    Debug.LogWarning("SlingJumpCount-----------------" + SlingJumpCount);
                    LeaveSling();
                }
                else
                if (isHanging)
                {
                    // While hanging, a press is ignored unless bouncing back or heading down to
                    // the road, and only the first press per hang uses hangJumpDelta.
                    if (!isBounce && !isBounceDownToRoad) return;
                    hangJumpCount++;
                    if (hangJumpCount < 2)
                    {
                        moveDelta = hangJumpDelta;
                        // A negative x bounces back across to the other side and stops full run
                        // speed from being reapplied; otherwise the role drops forward to the
                        // road.
                        if (moveDelta.x < 0f)
                        {
                            animatorManager.IsBounce = true;
                            isBounce = true;
                            isBounceDownToRoad = false;
                        }
                        else
                        {
                            isBounceDownToRoad = true;
                            animatorManager.BounceJump();
                        }
                    }
                }
                else
                if (curJumpCount == 0)
                {
                    // First jump: any distant-place arc is stopped, glide height is recorded, two
                    // air attacks are allowed, and jump speed and jump gravity are applied.
                    if (isGotoDistantPlace) StopGoToDistantPlace();
                    roleGlidingController.SetGlidingY();
                    thisJumpAttackTimesCount = 0;
                    this.onceJumpMaxAttackTimes = 2;
                    rolePartical.PlayDustParticle();
                    isNotAtLand = true;
                    curJumpCount++;
                    moveDelta.y = jumpVelocity;
                    gameInfo.curGraity = jumpGraity;
                    animatorManager.Jump();
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Jump);
                }
                else if (curJumpCount == 1)
                {
                    // Second jump: it allows one air attack, cancels a pending air attack and
                    // keeps the first jump's gravity.
                    thisJumpAttackTimesCount = 0;
                    this.onceJumpMaxAttackTimes = 1;
                    jumpN2AttackEnabled = false;
                    rolePartical.PlayTwiceJumpParticle(true);
                    curJumpCount++;
                    moveDelta.y = secondJumpVelocity;
                    gameInfo.curGraity = jumpGraity;
                    animatorManager.JumpTwice();
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.G_SecondJump);
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.G_SecondJump_Exert);
                }
                else if (curJumpCount > 1 && isSilkSkill)
                {
                    // Any later jump needs the silk skill flag and uses it up, so each
                    // SilkSkillTrriger call grants one extra jump. The jump animation is skipped
                    // while attacking.
                    ResetSilkSkillTrriger();
                    thisJumpAttackTimesCount = 0;
                    this.onceJumpMaxAttackTimes = 1;
                    curJumpCount++;
                    moveDelta.y = multiJumpVelocity;
                    gameInfo.curGraity = jumpGraity;
                    if(!isAttacking)
                        animatorManager.JumpTwice();
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.G_SecondJump);
                }
            }
            else
            {
                roleGlidingController.TouchGlidingLogic();
            }
        }

        /// <summary>
        /// Dead or flying roles ignore Hang, GoPath, GoStrop and GoSling.
        /// </summary>
        bool IsUnEffectState()
        {
            return isDead || isFly;
        }

        /// <summary>
        /// Starts an arc from the current position to delta that FixedUpdate plays over useTime
        /// seconds, with curve height cruveValue. Pending input is cleared and the jump animation
        /// is chosen by type. When the arc ends, vertical speed is zeroed.
        /// </summary>
        public void GoToTarget(Vector3 delta, float cruveValue = 0.1f, float useTime = 1f, SpringType type = SpringType.Forward)
        {
            startTime = Time.time;
            sunset = delta;
            sunrise = transform.position;
            centerDelta = new Vector3(0, cruveValue, 0);
            journeyTime = useTime;
            isGotoTarget = true;
            isTreadMonsTarget = false;
            isNotAtLand = true;
            isGotoTargetEnd = false;
            isTouchJump = false;
            isTouchAttack = false;
            if (type == SpringType.Forward)
            {
                animatorManager.SetSpringState(true);
                animatorManager.SpringForward(useTime);
            }
            else if (type == SpringType.Side)
            {
                animatorManager.SetSpringState(true);
                animatorManager.SpringSide(useTime);
            }
            else
            {
                animatorManager.SetSpringState(true);
                animatorManager.SpringPersistent(useTime);
            }

        }

        /// <summary>
        /// Same arc as GoToTarget with the tread animation, but its vertical speed is kept when it
        /// ends.
        /// </summary>
        public void TreadMons(Vector3 delta, float cruveValue = 0.1f, float useTime = 1f)
        {
            startTime = Time.time;
            sunset = delta;
            sunrise = transform.position;
            centerDelta = new Vector3(0, cruveValue, 0);
            journeyTime = useTime;
            isGotoTarget = true;
            isTreadMonsTarget = true;
            isNotAtLand = true;
            isGotoTargetEnd = false;
            isTouchJump = false;
            isTouchAttack = false;
            animatorManager.SetSpringState(true);
            animatorManager.SpringTread(useTime);
        }

        /// <summary>
        /// Ignored while flying or falling off the road. The jump count is reset, so the role can
        /// jump out of the arc and stop it. The camera follow speed changes here and is restored in
        /// StopGoToDistantPlace.
        /// </summary>
        public void GoToDistantPlace(Vector3 delta, float cruveValue = 0.1f, float useTime = 1f)
        {
            if (isFly || isTouchDeadLine) return;
            CameraFollow.instace.ChangeFollowSpeed(new Vector3(2f, 10f, 4f), 0.8f);
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Roll);
            startTime = Time.time;
            sunset = delta;
            sunrise = transform.position;
            centerDelta = new Vector3(0, cruveValue, 0);
            journeyTime = useTime;
            isGotoDistantPlace = true;
            isNotAtLand = true;
            isTouchAttack = false;
            isTouchJump = false;
            curJumpCount = 0;
            animatorManager.IsVerticalStrop = true;
        }

        /// <summary>
        /// Ends the distant arc: the strop animation and roll sound stop and the camera follow
        /// speed returns at once.
        /// </summary>
        public void StopGoToDistantPlace()
        {
            isGotoDistantPlace = false;
            animatorManager.IsVerticalStrop = false;
            CameraFollow.instace.RecoverFollowSpeed(0f);
            AudioManger.Instance.StopSound(AudioManger.SoundName.G_Roll);
        }

        /// <summary>
        /// Cancels gravity and vertical speed so the role hangs; FixedUpdate then ramps gravity
        /// back. A negative jump x plays the climb animation, and a non-negative one resets the
        /// hang jump count for a fresh hang.
        /// </summary>
        public void Hang(Vector3 jumpDelta, Vector3 acceleration)
        {
            if (IsUnEffectState()) return;
            MonoSingletonBase<GameInfo>.Instance.curGraity = 0;
            moveDelta.y = 0;
            hangJumpDelta = jumpDelta;
            hangAcceleration = acceleration;
            isHanging = true;
            if (jumpDelta.x < 0f)
            {
                animatorManager.IsClimb = true;
            }
            else
            {
                hangJumpCount = 0;
            }
        }

        /// <summary>
        /// Restores gravity. For a forward hang, bounce state is cleared, and a back-bounce still
        /// in progress has its horizontal motion zeroed. isHanging stays true until landing, so
        /// that zero x is kept in the air.
        /// </summary>
        public void HangExit()
        {
            MonoSingletonBase<GameInfo>.Instance.curGraity = MonoSingletonBase<GameInfo>.Instance.originGraity;
            if (hangJumpDelta.x < 0f)
            {
                animatorManager.IsClimb = false;
            }
            else
            {
                isBounce = false;
                animatorManager.IsBounce = false;
                hangJumpCount = 0;
                // isBounceDownToRoad is false only while bouncing back, which is when moveDelta.x
                // is zeroed.
                if (!isBounceDownToRoad)
                {
                    moveDelta.x = 0f;
                }
            }
        }

        /// <summary>
        /// Moves the role along a spline with an SWS splineMove component that is added only once.
        /// Since timeValue is time, the speed field receives the duration. isGoingPath makes
        /// FixedUpdate and Update skip normal motion until StopGoPath.
        /// </summary>
        public void GoRoll(SWS.PathManager pm, float time)
        {
            SWS.splineMove sm = GetComponent<SWS.splineMove>();
            if (sm == null)
            {
                sm = gameObject.AddComponent<SWS.splineMove>();
            }
            isGotoTarget = false;
            isGoingPath = true;
            isNotAtLand = true;
            CameraFollow.instace.ChangeFollowSpeed(new Vector3(5f, 10f, 10f), 0);
            sm.onStart = false;
            sm.pathContainer = pm;
            sm.pathType = DG.Tweening.PathType.CatmullRom;
            sm.pathMode = DG.Tweening.PathMode.Full3D;
            sm.speed = time;
            sm.timeValue = SWS.splineMove.TimeValue.time;
            sm.loopType = SWS.splineMove.LoopType.none;
            sm.lookAhead = 0f;
            sm.lockRotation = DG.Tweening.AxisConstraint.Z;
            ActorRoleTrans.localRotation = Quaternion.Euler(0f, 0, 0);
            animatorManager.IsSlide = true;
            rolePartical.PlaySpeedUpSlideParticle(true);
            sm.StartMove();
        }

        /// <summary>
        /// Starts a DOTween path in fixed update for one of three modes: slide faces along the
        /// path, hanging prop, or flying prop. Flying prop also turns on the magnet for the path
        /// duration and rides the board with isFly set. In this class only StopGoPath clears
        /// isGoingPath and isFly.
        /// </summary>
        public void GoPath(Vector3[] pathPoints, float time, Vector3 cameraDeltaPos, GoPathAnimationType animType)
        {
            if (IsUnEffectState()) return;
            isGotoTarget = false;
            isGoingPath = true;
            isNotAtLand = true;
            if (animType == GoPathAnimationType.Slide)
            {
                CameraFollow.instace.ChangeFollowSpeed(new Vector3(80f, 10f, 10f), 0.5f);
                // Looking ahead turns the role along the path, and GoPathUpdate removes the z roll
                // on every update.
                transform.DOPath(pathPoints, time, PathType.CatmullRom, PathMode.Full3D, 10, Color.red).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).SetLookAt(0.01f).OnUpdate(this.GoPathUpdate);
                ActorRoleTrans.localRotation = Quaternion.Euler(0f, 0, 0);
                animatorManager.IsSlide = true;
                rolePartical.PlaySpeedUpSlideParticle(true);
            } else if (animType == GoPathAnimationType.HangProp)
            {
                CameraFollow.instace.ChangeFollowSpeed(new Vector3(80f, 10f, 10f), 0.5f);
                transform.DOPath(pathPoints, time, PathType.CatmullRom, PathMode.Sideways2D, 10, Color.red).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed);
                animatorManager.IsStrop = true;
            } else if (animType == GoPathAnimationType.FlyProp)
            {
                CameraFollow.instace.ChangeFollowSpeed(new Vector3(80f, 0.9f, 10f), 0.5f);
                CameraFollow.instace.cameraCenterPos = new Vector3(-2.5f, -0.5f); 
                transform.DOPath(pathPoints, time, PathType.Linear, PathMode.Sideways2D, 10, Color.red).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed);
                // Uses the path time as magnet duration without adding UI; a longer magnet already
                // running ignores it.
                Magnet(time, MagnetCheck.MagnetColliderType.Large, false);
                animatorManager.IsFly = true;
                SkateboardTran.SetParent(this.transform, false);
                SkateboardTran.localPosition = Vector3.zero;
                SkateboardSkin.gameObject.SetActive(true);
                isFly = true;
                skateboardMgr.Dash();
                rolePartical.FlyParticle(true);
            }
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }

        /// <summary>
        /// Keeps pitch and yaw from the look-ahead but forces the roll to 0.
        /// </summary>
        private void GoPathUpdate()
        {
            transform.localRotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);
        }

        /// <summary>
        /// Ends any path mode: all tweens on this transform are killed, then camera settings,
        /// animation flags, balloon, board, particles, model offset and rotations return to running
        /// defaults.
        /// </summary>
        public void StopGoPath()
        {
            transform.DOKill();
            isGoingPath = false;
            isFly = false;
            CameraFollow.instace.RecoverFollowSpeed();
            CameraFollow.instace.cameraCenterPos = new Vector3(1f, 1f);
            CameraFollow.instace.AdjustCameraPos();
            animatorManager.IsSlide = false;
            animatorManager.IsRoll = false;
            animatorManager.IsStrop = false;
            animatorManager.IsFly = false;
            HangPathBalloon.SetActive(false);
            HangPathBalloon.GetComponent<HangPropAnim>().Idle();
            skateboardMgr.HideSkateboard();
            isTouchAttack = false;
            isTouchJump = false;
            rolePartical.PlaySpeedUpSlideParticle(false);
            rolePartical.FlyParticle(false);
            animatorManager.transform.localPosition = new Vector3(0, -0.11f, 0);
            // The model faces along +x again at 90 degrees about y, undoing the 0 that path modes
            // set.
            ActorRoleTrans.localRotation = Quaternion.Euler(0f, 90f, 0);
            transform.localRotation = Quaternion.Euler(0f, 0, 0);
        }

        /// <summary>
        /// Strop state suppresses the drop animation in FixedUpdate until StopStrop.
        /// </summary>
        public void GoStrop()
        {
            if (IsUnEffectState()) return;
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Roll);
            isStrop = true;
            animatorManager.IsStrop = true;
        }

        public void StopStrop()
        {
            AudioManger.Instance.StopSound(AudioManger.SoundName.G_Roll);
            isStrop = false;
            animatorManager.IsStrop = false;
        }

        /// <summary>
        /// Stores the current speed in tmpRunSpeed and multiplies the live speed, so StopFastRun
        /// restores it. Example: 10 with ratio 1.5 becomes 15 and returns to 10.
        /// </summary>
        public void FastRun(float speeRunSpeedRatiod)
        {
            isFastRun = true;
            MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed = MonoSingletonBase<GameInfo>.Instance.curRunSpeed;
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = MonoSingletonBase<GameInfo>.Instance.curRunSpeed * speeRunSpeedRatiod;
        }

        public void StopFastRun()
        {
            isFastRun = false;
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed;
        }

        /// <summary>
        /// Parents the role to the sling and tweens it to a fixed local offset in 0.3 s.
        /// FixedUpdate then skips normal motion until a jump calls LeaveSling and the role lands.
        /// </summary>
        public void GoSling(Transform slingObj, Vector3 jumpDelta)
        {
            if (IsUnEffectState()) return;
            isSling = true;
            isEndSling = false;
            slingJumpDelta = jumpDelta;
            animatorManager.IsStrop = true;
            this.transform.SetParent(slingObj);
            this.transform.localRotation = Quaternion.Euler(Vector3.zero);
            this.transform.DOLocalMove(new Vector3(-0.26f, -8f), 0.3f);
            SlingJumpCount = 0;
        }

        /// <summary>
        /// Detaches the role into world space and plays a jump. isEndSling stays false, so
        /// FixedUpdate applies the fall until the role lands.
        /// </summary>
        public void LeaveSling()
        {
            if (!isSling) return;
            isSling = false;
            this.transform.DOKill();
            animatorManager.IsStrop = false;
            animatorManager.Jump();
            this.transform.SetParent(null);
            this.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        /// <summary>
        /// Called on landing after a sling, which returns FixedUpdate and Update to normal
        /// handling.
        /// </summary>
        public void StopSling()
        {
            isEndSling = true;
            SlingJumpCount = 0;
        }

        /// <summary>
        /// Ignored in special spaces and during a drag-back. A stored rescue chance sends the role
        /// back without damage; otherwise obstacle damage is applied with feedback and any distant
        /// arc is stopped first. Both paths go through MoveRoleToRoad.
        /// </summary>
        public void TouchDeadLine()
        {

            if (MonoSingletonBase<GameInfo>.Instance.isSpecialSpace) return;
            if (isDragRoleToRoad) return;
            isTouchDeadLine = true;
            if (theresDragFromPitChance)
            {
                theresDragFromPitChance = false;
                MoveRoleToRoad();
            }
            else
            {
                // Damage comes from the obstacle model's attack for the key 100.
                MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp -= ObstacleModel.Instance.GetObsAtk(100);
                PanelGameControl.Instance.SetHpTips(true, false);
                CameraFollow.instace.Shake(0.1f);
                if (isGotoDistantPlace) StopGoToDistantPlace();
                MoveRoleToRoad();
            }
        }

        /// <summary>
        /// With HP at or below 0 the role enters dying, which Update turns into death once
        /// grounded; otherwise a respawn sound and particles play.
        /// </summary>
        public void CheckHP()
        {
            if (MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp <= 0f)
            {
                isDying = true;
            }
            else
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_Hole);
                rolePartical.RebornParticle(true);
            }
        }

        /// <summary>
        /// Gives a single rescue: the next dead-line contact calls this handler instead of costing
        /// HP.
        /// </summary>
        public void AddDragFromPitChance(rebornHandle rebornEvent)
        {
            theresDragFromPitChance = true;
            this.rebornEvent = rebornEvent;
        }

        /// <summary>
        /// If the current section's first leave collider lies at or before the safe point's x, the
        /// section counts as passed: its collider lists are cleared and the next section is
        /// created, because teleporting skips the usual leave trigger.
        /// </summary>
        private void CheckSection(Vector3 rebornSafePos)
        {
            if (SectionMgr.Instance.CurSectionList.leaveColliderList.Count > 0)
            {
                if (SectionMgr.Instance.CurSectionList.leaveColliderList[0].position.x <= rebornSafePos.x)
                {
                    SectionCheck.preCollider = SectionMgr.Instance.CurSectionList.leaveColliderList[0].GetComponent<Collider>();
                    SectionMgr.Instance.CurSectionList.enterCollderList.Clear();
                    SectionMgr.Instance.CurSectionList.leaveColliderList.Clear();
                    SectionMgr.Instance.CurSectionList.CreateNextSection();
                }
            }
        }

        /// <summary>
        /// Finds the nearest safe point and advances sections past it. With a handler, the role is
        /// dragged there and the callback clears the drag state; without one, the role is
        /// teleported and HP is checked.
        /// </summary>
        public void MoveRoleToRoad()
        {
            rebornSafePos = SectionMgr.Instance.CurSectionList.GetNearestSafeRebornPointPos(transform.position);
            CheckSection(rebornSafePos);
            if (rebornEvent != null)
            {
                isDragRoleToRoad = true;
                CameraFollow.instace.isOnRoadRealtimeFollowMode = true;
                animatorManager.IsDrag = true;
                // The handler must call the callback when the drag finishes, because until then
                // FixedUpdate and TouchDeadLine keep returning early.
                rebornEvent(rebornSafePos, delegate
                {
                    isTouchDeadLine = false;
                    isMoveToRoad = true;
                    isDragRoleToRoad = false;
                    CameraFollow.instace.isOnRoadRealtimeFollowMode = false;
                    animatorManager.IsDrag = false;
                });
                rebornEvent = null;
            }
            else
            {
                // After a teleport, isMoveToRoad makes the next FixedUpdate snap the cameras.
                isTouchDeadLine = false;
                isMoveToRoad = true;
                RoleIsOverPit = false;
                transform.position = rebornSafePos;
                CheckHP();
            }
        }

        /// <summary>
        /// Arms one extra jump beyond the second; Update clears it when that jump is used.
        /// </summary>
        public void SilkSkillTrriger()
        {
            isSilkSkill = true;
        }

        public void ResetSilkSkillTrriger()
        {
            isSilkSkill = false;
        }

        /// <summary>
        /// Stores the current position, jumps, and places the board ahead of and above the role.
        /// The board is detached so it stays still in the world, and the role tweens onto it in
        /// 0.36 s; afterwards the board is parented back at local zero and action runs.
        /// </summary>
        public void FlyPrelude(Action action = null)
        {
            originalRolePos = transform.position;
            isTouchJump = false;
            animatorManager.Jump();
            SkateboardTran.SetParent(this.transform, false);
            SkateboardTran.localPosition = new Vector3(1.6f, 1.1f, 0f);
            SkateboardSkin.gameObject.SetActive(true);
            // Detaching here keeps the board still while the role's own tween moves toward it.
            SkateboardTran.SetParent(null);
            skateboardMgr.ShowSkatebaord();
            // Stops tweens targeting the board itself so only the role's move runs.
            DOTween.Kill(SkateboardTran, false);
            transform.DOLocalMove(SkateboardTran.position + new Vector3(0, 0.11f, 0), 0.36f).OnComplete(() =>
            {
                animatorManager.transform.localPosition = new Vector3(0, 0, 0);
                SkateboardTran.SetParent(this.transform, false);
                SkateboardTran.localPosition = new Vector3(0, 0, 0);
                if (action != null)
                    action();
            });
        }

        /// <summary>
        /// A shield that breaks on one hit; a second call while it is active does nothing.
        /// </summary>
        public void OneceShield()
        {
            if (isOneceShield) return;
            isOneceShield = true;
            rolePartical.ShieldParticle(true);
        }

        /// <summary>
        /// Breaks the one-hit shield. Another stored shield prop, if any, turns it back on at once,
        /// and the break sound plays in both cases.
        /// </summary>
        public void EndOneceShield()
        {
            isOneceShield = false;
            rolePartical.ShieldParticle(false);
            ChangeToCheck.Instance.StartWave(ChangeToCheck.ChangeType.ToNone);
            int shield = MonoSingletonBase<GameInfo>.Instance.PropCheck.Shield;
            if (shield > 0)
            {
                OneceShield();
                MonoSingletonBase<GameInfo>.Instance.PropCheck.Shield--;
            }

            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_ShieldBreak);
        }

        /// <summary>
        /// A timed shield is refused while either shield is active, or when time is less than
        /// timeShield. After expiry timeShield has dropped to at most one frame's delta, so any
        /// usual duration passes.
        /// </summary>
        public void Shield(float time, bool showParticle = true)
        {
            if (isOneceShield || isShield) return;

            if (time < timeShield) return;
            isShield = true;
            rolePartical.ShieldParticle(showParticle);
            timeShield = time;

            // Stopping by name before starting keeps only one countdown running.
            StopCoroutine("IEShield");
            StartCoroutine("IEShield");
        }

        /// <summary>
        /// Counts down by frame time but skips paused frames. It ends once one frame or less is
        /// left, and then the shield and its particles turn off.
        /// </summary>
        IEnumerator IEShield()
        {
            while (timeShield > Time.deltaTime)
            {
                while (MonoSingletonBase<GameInfo>.Instance.IsPause)
                    yield return null;
                timeShield -= Time.deltaTime;
                yield return null;
            }
            isShield = false;
            rolePartical.ShieldParticle(false);
        }

        /// <summary>
        /// Switching on sets the requested collider size and optional particles; switching off
        /// always returns to the Small collider.
        /// </summary>
        public void Magnet(bool state = true, bool playPs = true, MagnetCheck.MagnetColliderType magnettype = MagnetCheck.MagnetColliderType.Large)
        {
            if (state)
            {
                MagnetCheck.Instance.Magnet(magnettype);
                if (playPs)
                {
                    rolePartical.MagnetParticle(true);
                }
                isMagnet = true;
            }
            else
            {
                MagnetCheck.Instance.Magnet(MagnetCheck.MagnetColliderType.Small);
                isMagnet = false;
                rolePartical.MagnetParticle(false);
            }
        }

        /// <summary>
        /// A new duration is accepted only if it is not shorter than what is left, and the
        /// countdown then restarts from it. Example: with 5 s left, 3 is ignored and 8 restarts at
        /// 8.
        /// </summary>
        public void Magnet(float time, MagnetCheck.MagnetColliderType type = MagnetCheck.MagnetColliderType.Large, bool isShowUI = true)
        {
            if (time < timeMagnet)
                return;

            Magnet(true, true, type);
            timeMagnet = time;
            if (isShowUI)
            {
                GameUIControl.Instance.AddDuration(ItemType.Magnet, time);
            }
            StopCoroutine("IEMagnet");
            StartCoroutine("IEMagnet");
        }

        /// <summary>
        /// Counts down with pause frames skipped, then switches the magnet off.
        /// </summary>
        IEnumerator IEMagnet()
        {
            while (timeMagnet > 0)
            {
                while (MonoSingletonBase<GameInfo>.Instance.IsPause)
                    yield return null;
                timeMagnet -= Time.deltaTime;
                yield return null;
            }
            Magnet(false);
        }

        /// <summary>
        /// Dashes do not stack. The current speed is saved to tmpRunSpeed, then tweened to
        /// dashSpeed over 0.8 s. After time seconds DashIE tweens it back to the saved value and
        /// restores the run pose.
        /// </summary>
        public void Dash(float time)
        {
            if (isDash)
            {
                Debug.Log("No double Dash");
                return;
            }
            isDash = true;
            animatorManager.Dash();
            skateboardMgr.Dash();
            animatorManager.transform.localPosition = new Vector3(0, 0, 0);
            // Saved before the tween starts, so the return goes to the speed before the dash.
            MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed = MonoSingletonBase<GameInfo>.Instance.curRunSpeed;
            DOTween.To(() => MonoSingletonBase<GameInfo>.Instance.curRunSpeed, x => MonoSingletonBase<GameInfo>.Instance.curRunSpeed = x, MonoSingletonBase<GameInfo>.Instance.dashSpeed, 0.8f);
            StartCoroutine(DashIE(time));
        }

        /// <summary>
        /// The wait uses WaitForSeconds and so ignores the game's own pause flag; the speed tween
        /// back takes another 0.8 s after isDash is already false.
        /// </summary>
        IEnumerator DashIE(float time)
        {
            yield return new WaitForSeconds(time);
            animatorManager.Run();
            DOTween.To(() => MonoSingletonBase<GameInfo>.Instance.curRunSpeed, x => MonoSingletonBase<GameInfo>.Instance.curRunSpeed = x, MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed, 0.8f);
            animatorManager.transform.localPosition = new Vector3(0, -0.11f, 0);
            skateboardMgr.HideSkateboard();
            isDash = false;
        }

        public void ChangeWave(ChangeToCheck.ChangeType type)
        {
            ChangeToCheck.Instance.StartWave(type);
        }

        /// <summary>
        /// These scale-ins grow the role from zero to a size for each space; ExitSpecialSpace sets
        /// 1.15 directly.
        /// </summary>
        public void MonsterSpaceBorn()
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(1f, 1f).SetEase(Ease.OutCubic);
        }

        public void EnlargeSpaceBorn()
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(8f, 0.8f).SetEase(Ease.OutCubic);
        }

        public void RewardSpaceBorn()
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(1.15f, 1f).SetEase(Ease.OutCubic);
        }

        public void ExitSpecialSpace()
        {
            transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
        }

        /// <summary>
        /// Hit feedback only: HP tip, camera shake, hit effect at an offset from the role, and the
        /// hit animation. Callers such as GetHurt change HP.
        /// </summary>
        public void TouchObstacle(bool beHit)
        {

            PanelGameControl.Instance.SetHpTips(true, false);
            CameraFollow.instace.Shake(0.1f);
            RunscenePSMgr.Instance.PlayItemEffect(transform.position + new Vector3(0.3f, 0, -0.7f), "JN_shouji_juese");
            animatorManager.Behit();
        }


        public void JumpDouble(float time)
        {

        }

        public void Multiply(float time)
        {

        }

        public void Win()
        {
            animatorManager.StartGame();
        }

        /// <summary>
        /// Stops FixedUpdate motion and deactivates the object, which also removes the pause
        /// handler through OnDisable.
        /// </summary>
        public void WinStopRun()
        {
            isStopRun = true;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Only latches the request; Update decides what a jump means in the current state. Presses
        /// while paused are dropped.
        /// </summary>
        public void Jump()
        {
            if (MonoSingletonBase<GameInfo>.Instance.IsPause) return;
            isTouchJump = true;

        }

        public void Attack()
        {
            if (MonoSingletonBase<GameInfo>.Instance.IsPause) return;
            isTouchAttack = true;
        }

        /// <summary>
        /// Freezes and resumes only the animation speed; motion stops through GameInfo.IsPause.
        /// </summary>
        public void PauseGame()
        {
            animatorManager.SetSpeed(0);
        }

        public void ResumeGame()
        {
            animatorManager.SetSpeed(1);
        }

        /// <summary>
        /// Chooses the spring animation that GoToTarget plays.
        /// </summary>
        public enum SpringType
        {
            Forward,
            Side,
            Persistent
        }
        /// <summary>
        /// Gets the safe point and a callback that the implementer must call once the drag-back is
        /// finished.
        /// </summary>
        public delegate void rebornHandle(Vector3 rebornPos,Action callback);
    }
}
