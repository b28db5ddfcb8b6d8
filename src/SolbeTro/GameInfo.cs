/*
 * Scene singleton holding run-wide state: speeds, gravity, special-space flags, pause, win, stars
 * and distance, plus one instance of each per-run info object. Init sets defaults and replaces the
 * speeds from the scene config for findGem and overLess runs. It then builds the info objects,
 * with PropertyAdd before RoleInfo because RoleRTInfo.Init reads its bonuses, and MissionCheck
 * before AccountCheck because coin updates write into it. The StarCount, Distance and IsPause
 * setters raise their events on every assignment, even when the value is unchanged.
 */
using UnityEngine;

namespace SolbeTro
{
    public class GameInfo:MonoSingletonBase<GameInfo>
    {
        public delegate void DataChangeHandle<T>(T curNum);
        public event DataChangeHandle<int> StarCountChangeEvent;
        public event DataChangeHandle<bool> IsPauseChangeEvent;
        public event DataChangeHandle<float> DistanceChangeEvent;
        public MissionInfo MissionCheck;
        public AccountInfo AccountCheck;
        public PropInfo PropCheck;
        public RoleRTInfo RoleInfo;
        public CollectionInfo CollectionCheck;
        public PropertyAddInfo PropertyAdd;
        public DropItemInfo DropItemCheck;

        public float originGraity;
        public float curGraity;

        public float origRunSpeed;//原初速度
        public float maxRunSpeed;//最大速度
        public float dashSpeed;//冲刺速度
        public float curRunSpeed;//当前速度
        public float tmpRunSpeed;//运行速度；因为无敌需要加速，所以需要暂时赋值
        public bool isSpecialSpace=false;
        public bool isSpecialSpaceDisappear=false;
        public bool isBossSpace=false;
        public bool isBossSpaceRewardTime=false;
        public bool isEnlargeSpace=false;
        public bool isRewardSpace=false;
        public bool IsWin =false;

        #region Private Variables

        private int _StarCount;
        private float distance;

        #endregion

        public float distance1000;

        private float oriTimeScale;


        #region Property

        public int StarCount
        {
            get { return _StarCount; }
            set { _StarCount = value;
                if (StarCountChangeEvent != null)
                {
                    StarCountChangeEvent(_StarCount);
                }
            }
        }
        public float Distance
        {
            get { return distance; }
            set { distance = value;
                if(DistanceChangeEvent!=null)
                {
                    // Handlers get the distance truncated to a whole number: 12.7 arrives as 12.
                    DistanceChangeEvent((int)value);
                }
            }
        }

        /// <summary>
        /// The game starts paused, and Init sets this again so any subscribers hear it.
        /// HpController and MpController stay stopped until IsPause is cleared.
        /// </summary>
        private bool isPause = true;
        public bool IsPause
        {
            get { return isPause; }
            set { isPause = value;
                if (IsPauseChangeEvent != null)
                {
                    IsPauseChangeEvent(isPause);
                }
            }
        }

        #endregion

        void OnDisable()
        {
            // Clears only the star and pause subscribers.
            StarCountChangeEvent = null;
            IsPauseChangeEvent = null;
        }

        public override void Init()
        {
            originGraity = 8;

            origRunSpeed = 310f;
            maxRunSpeed = 400f;
            dashSpeed = 480f;

            // Both fight types read their speeds from the config row chosen by
            // GetRunSceneConfigDataId; every other type keeps 310, 400 and 480.
            if (GlobalVarMgr.CurFightType == FightType.findGem || GlobalVarMgr.CurFightType == FightType.overLess)
            {
                origRunSpeed = CsvDataBase<RunSceneConfigData>.Instance.GetOrigRunSpeed(GetRunSceneConfigDataId());
                maxRunSpeed = CsvDataBase<RunSceneConfigData>.Instance.GetMaxRunSpeed(GetRunSceneConfigDataId());
                dashSpeed = CsvDataBase<RunSceneConfigData>.Instance.GetDashSpeed(GetRunSceneConfigDataId());
                // distance1000 is reset only here, for these two fight types.
                distance1000 = 0;
            }
     

            IsPause = true;
            curRunSpeed = origRunSpeed;
            tmpRunSpeed = curRunSpeed;
            curGraity = originGraity;

            MissionCheck = new MissionInfo().Init();
            PropCheck = new PropInfo().Init();
            AccountCheck = new AccountInfo().Init();
            CollectionCheck = new CollectionInfo().Init();
            PropertyAdd = new PropertyAddInfo().Init();
            DropItemCheck = new DropItemInfo().Init();
            this.RoleInfo = new RoleRTInfo().Init();
        }

        public static string GetRunSceneConfigDataId()
        {
            if (GlobalVarMgr.CurFightType == FightType.findGem)
            {
                // The id is the enum name followed by the stored gem type as an integer, e.g.
                // findGem3 when 3 is stored. Fight types other than these two get string.Empty.
                return FightType.findGem.ToString()+ CustomET.ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetGameInfo("FindGemType"));
            }
            else if(GlobalVarMgr.CurFightType == FightType.overLess)
            {
                return FightType.overLess.ToString();
            }
            return string.Empty;
        }
    }
}
