/*
 * Live HP, MP and attack for the role in one run. Init derives the maxima and the per-step rates
 * from role data, level config and PropertyAdd bonuses, so GameInfo.PropertyAdd must exist first.
 * HpController and MpController then call LoseHp, LoseMp and AddMp each physics step. The CurHp
 * and CurMp setters clamp the value and raise the events that GameController listens to.
 */
using UnityEngine;
namespace SolbeTro
{
    public class RoleRTInfo
    {
        public delegate void DataChangeHandle<T>(T curNum);
        public event DataChangeHandle<float> RoleHpChangeEvent;
        public event DataChangeHandle<float> RoleMpChangeEvent;

        private float _curHp;
        public float maxRoleHp;
        /// <summary>
        /// Extra HP sits on top of role HP, up to maxExtraHp, and is spent before it.
        /// </summary>
        public float curExtraHp;
        public float maxExtraHp;
        public float speedHpLose;

        private float _curMp;
        public float maxMp;
        private float speedMpLose;
        public float speedMpAdd;

        public int FlySeedCount = 0;

        #region Score Add
        public bool IsTianshenFuti = false;
        public bool IsLeidianFuti = false;
        public bool IsPegtopKill = false;
        #endregion

        private float basicAtk = 100;
        private bool isDoubleAtk = false;
        private IEnumeratorUtil DoubleAtkIE;

        public RoleRTInfo Init()
        {

            maxRoleHp = ContextMgr.Instance.Role.Power1;
            Debug.Log(ContextMgr.Instance.Role.Power1);
            maxExtraHp = GameInfo.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Addition_hp);
            // An Addition_maxmp total of 20 gives 10 * 1.2 = 12.
            maxMp = 10 * (1 + GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Addition_maxmp));
            FlySeedCount = 0;
            if (GlobalVarMgr.CurFightType == FightType.common)
            {
                System.Collections.Generic.Dictionary<string, string> lvMsgDict;
                // Uses the level table already held by ConfigData when present, otherwise reads it
                // from DBMgr; either way the entry for CurLevel must exist.
                if (Singleton<ConfigData>.Instance.SelectLevel != null)
                {
                    lvMsgDict = Singleton<ConfigData>.Instance.SelectLevel[GlobalVarMgr.CurLevel];
                }
                else
                {
                    lvMsgDict = Singleton<DBMgr>.Instance.GetConfigDic("SelectLevel")[GlobalVarMgr.CurLevel];
                }

                // A config value of 1 gives 0.02 per LoseHp call.
                speedHpLose = lvMsgDict["SpeedHpLose"].ToFloat()/50;
                speedMpLose = lvMsgDict["SpeedMpLose"].ToFloat()/50;
                speedMpAdd = 0.02f;
            }
            else
            {
                speedHpLose = 0.02f;
                speedMpLose = 0.06f;
                speedMpAdd = 0.02f;
            }
            // Save bonuses cut the rate by their percentage: 0.02 with a save of 25 becomes 0.015.
            speedHpLose -= speedHpLose * GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Playing_hp_save);
            speedMpLose -= speedMpLose * GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Playing_mp_save);
            _curHp = maxRoleHp;
            curExtraHp = maxExtraHp;
            _curMp = maxMp;
            isDoubleAtk = false;
            return this;
        }

        void LoadInfo()
        {
        }

        public void LoseHp()
        {
            // Subtracts from the combined total, so extra HP is used up first.
            CurHp -= speedHpLose;
        }
        public void LoseMp()
        {
            CurMp -= speedMpLose;
        }
        public void AddMp()
        {
            CurMp += speedMpAdd;
        }

        #region Property
        /// <summary>
        /// 当前角色血量值 + 当前额外血量
        /// </summary>
        public float CurHp
        {
            get
            {
                return _curHp + curExtraHp;
            }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                   
                // Lower values take from extra HP first. With maxRoleHp 100 and 20 extra, setting
                // 110 leaves 100 + 10, and setting 90 empties extra and leaves 90.
                if (value < curExtraHp + _curHp)
                {
                    if (value < maxRoleHp)
                    {
                        curExtraHp = 0;
                        _curHp = value;
                    }
                    else
                    {
                        _curHp = maxRoleHp;
                        curExtraHp = value - maxRoleHp;
                    }
                }
                else
                {
                    // Equal or higher values fill role HP to its maximum and put only the overflow
                    // into extra, capped at maxExtraHp. From 90 + 0 with caps of 100 and 20,
                    // setting 130 gives 100 + 20. When value is at most maxRoleHp, curExtraHp is
                    // left as it was.
                    _curHp = value > maxRoleHp ? maxRoleHp : value; //角色的血量设定
                    float extraHpIncr = value - maxRoleHp;
                    if (extraHpIncr > 0)
                    {
                        curExtraHp = extraHpIncr > maxExtraHp ? maxExtraHp : extraHpIncr;
                    }
                }
                // Raised with the combined total on every set, so at zero it fires again each time
                // LoseHp runs.
                if (RoleHpChangeEvent != null)
                {
                    RoleHpChangeEvent(CurHp);
                }
            }
        }
        /// <summary>
        /// 最大血量 = 最大角色血量 + 最大额外血量（抵消血量值）
        /// </summary>
        /// <returns></returns>
        public float MaxHp()
        {
            return maxRoleHp + maxExtraHp;
        }
        /// <summary>
        /// 当前魔法值
        /// </summary>
        public float CurMp
        {
            get
            {
                return _curMp;
            }
            set
            {
                // Clamped between zero and maxMp before the event, which gets the clamped value.
                if (value < 0) value = 0;

                _curMp = value;


                if (_curMp > maxMp)
                {
                    _curMp = maxMp;
                }
                if (RoleMpChangeEvent != null)
                {
                    RoleMpChangeEvent(_curMp);
                }
            }
        }

        /// <summary>
        /// 计算当前攻击力
        /// </summary>
        /// <returns></returns>
        public float CurAtk 
        {
            get
            {
                // The double bonus adds one flat basicAtk rather than doubling the total: with an
                // Adition_atk of 50, 100 * 1.5 = 150 becomes 250.
                float tCurAtk = isDoubleAtk ? basicAtk : 0;
                tCurAtk += basicAtk * (1 + GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Adition_atk));
                return tCurAtk;
            }
        }

        /// <summary>
        /// 设定双倍攻击力
        /// </summary>
        /// <param name="duration"></param>
        public void SetDoubleAtk(float duration = 10)
        {
            // The IEnumeratorUtil component is added to GameInfo's GameObject on the first call
            // and reused afterwards. The first callback turns double attack on, and the last turns
            // it off.
            if(DoubleAtkIE==null)
            {
                DoubleAtkIE = GameInfo.Instance.gameObject.AddComponent<IEnumeratorUtil>();
            }
            DoubleAtkIE.StartUtilCoroutine(duration, 0, delegate ()
            {
                isDoubleAtk = true;
            }, null, delegate()
             {
                 isDoubleAtk = false;
             });
        }
        #endregion
    }
}
