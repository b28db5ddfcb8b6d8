/*
 * Reads the ObstacleData table once in Init and answers per-id lookups for damage, score and the
 * two kill switches. Init must run first. Every getter indexes by id and then by column, so an
 * unknown id throws KeyNotFoundException.
 */
using CustomET;
using System.Collections.Generic;
namespace SolbeTro
{
    /// <summary>
    /// 障碍物数据模型
    /// </summary>
    public class ObstacleModel : Singleton<ObstacleModel>
    {
        /// <summary>
        /// The values double as config ids; Boss (5) is the id the boss uses to look up its kill
        /// score.
        /// </summary>
        public enum MonsterType
        {
            SLM = 1,
            FlyingSLM = 2,
            SmallCactus = 3,
            LargeCactus = 4,
            Boss = 5,
        }
        private Dictionary<int, Dictionary<string, string>> monsConfig;

        public void Init()
        {
            monsConfig = Singleton<DBMgr>.Instance.GetConfigDic("ObstacleData");
        }

        /// <summary>
        /// 根据障碍物ID获取障碍物伤害值
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetObsAtk(int id)
        {
            // The column's text is converted with ToInt.
            return monsConfig[id]["Att"].ToInt();
        }
        
        /// <summary>
        /// 获取怪物障碍物加分
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetObsScore(int id)
        {
            return monsConfig[id]["Score"].ToInt();
        }

        /// <summary>
        /// 获取普通击杀开关
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool GetNormalKillEnabled(int id)
        {
            var isOpen = monsConfig[id]["NormalKill"].ToInt();
            // Any non-zero value counts as enabled.
            if (isOpen == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 获取大招击杀开关
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool GetSkillKillEnabled(int id)
        {
            var isOpen = monsConfig[id]["SkillKill"].ToInt();
            // Same rule as the normal-kill switch: 0 is off, anything else is on.
            if (isOpen == 0)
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
