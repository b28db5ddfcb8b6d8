/*
 * Per-run mission counters, one int property per tracked action, each paired with an event that
 * receives the new value on every assignment. Values are stored as given with no range check, and
 * assigning the same value again still raises the event. PerfectDefeatCounts also keeps a running
 * maximum in MaxPerfectDefeatCounts, and CollectCoinCounts is set from AccountInfo.CurCoin.
 */
using UnityEngine;
namespace SolbeTro
{
    public class MissionInfo
    {
        /// <summary>
        /// Every event here uses MissionHandle&lt;int&gt;, so all handlers take the counter's new
        /// value.
        /// </summary>
        public delegate void MissionHandle<T>(T count);
        public event MissionHandle<int> KillXMJJEvent;
        public event MissionHandle<int> KillNHXEvent;
        public event MissionHandle<int> KillBJXEvent;
        public event MissionHandle<int> KillBossEvent;
        /// <summary>
        /// TreadSLMEvent is the event raised by TreadMonsCounts.
        /// </summary>
        public event MissionHandle<int> TreadSLMEvent;
        /// <summary>
        /// Collect_L_PenguinCounts, Collect_S_StarCounts and Collect_M_CubeCounts raise
        /// CollectPenguinEvent, CollectStarEvent and CollectCubeEvent in that order.
        /// Collect_L_ColorfulStarCounts raises CollectColorfulStarEvent.
        /// </summary>
        public event MissionHandle<int> CollectPenguinEvent;
        public event MissionHandle<int> CollectStarEvent;
        public event MissionHandle<int> CollectCubeEvent;
        public event MissionHandle<int> CollectCoinEvent;
        public event MissionHandle<int> CollectColorfulStarEvent;
        public event MissionHandle<int> PerfectDefeatEvent;
        public event MissionHandle<int> BreakSnowmanEvent;
        public event MissionHandle<int> MaxPerfectDefeatEvent;
        /// <summary>
        /// skillUseEvent is raised by SkillUseCounts.
        /// </summary>
        public event MissionHandle<int> skillUseEvent;

        private int killXMJJCounts;
        private int killNHXCounts;
        private int killBJXCounts;
        private int killBossCounts;
        private int treadMonsCounts;
        private int collectPenguinCounts;
        private int collectStarCounts;
        private int collectCubeCounts;
        private int collectCoinCounts;
        private int collectColorfulStarCounts;
        private int perfectDefeatCounts;
        private int breakSnowmanCounts;
        private int maxPerfectDefeatCounts;
        private int skillUseCounts;

        /// <summary>
        /// Counters start at zero; Init only returns this, so GameInfo can create and assign in one
        /// expression.
        /// </summary>
        public MissionInfo Init()
        {
            return this;
        }
        #region Property

        public int KillXMJJCounts {
            get { return killXMJJCounts; }
            set
            {
                // An increment such as KillXMJJCounts++ reads the getter and goes through this
                // setter, so it raises the event once per step.
                killXMJJCounts = value;
                if (KillXMJJEvent != null)
                {
                    KillXMJJEvent(killXMJJCounts);
                }
            }
        }

        public int KillNHXCounts {
            get { return killNHXCounts; }
            set
            {
                killNHXCounts = value;
                if (KillNHXEvent != null)
                {
                    KillNHXEvent(killNHXCounts);
                }
            }
        }

        public int KillBJXCounts {
            get { return killBJXCounts; }
            set
            {
                killBJXCounts = value;
                if (KillBJXEvent != null)
                {
                    KillBJXEvent(killBJXCounts);
                }
            }
        }

        public int KillBossCounts {
            get { return killBossCounts; }
            set
            {
                killBossCounts = value;
                if (KillBossEvent != null)
                {
                    KillBossEvent(killBossCounts);
                }
            }
        }

        public int TreadMonsCounts {
            get { return treadMonsCounts; }
            set
            {
                treadMonsCounts = value;
                if (TreadSLMEvent != null)
                {
                    TreadSLMEvent(treadMonsCounts);
                }
            }
        }

        public int Collect_L_PenguinCounts {
            get { return collectPenguinCounts; }
            set
            {
                collectPenguinCounts = value;
                if (CollectPenguinEvent != null)
                {
                    CollectPenguinEvent(collectPenguinCounts);
                }
            }
        }

        public int Collect_S_StarCounts {
            get { return collectStarCounts; }
            set
            {
                collectStarCounts = value;
                if (CollectStarEvent != null)
                {
                    CollectStarEvent(collectStarCounts);
                }
            }
        }

        public int Collect_M_CubeCounts {
            get { return collectCubeCounts; }
            set
            {
                collectCubeCounts = value;
                if (CollectCubeEvent != null)
                {
                    CollectCubeEvent(collectCubeCounts);
                }
            }
        }

        public int CollectCoinCounts {
            get { return collectCoinCounts; }
            set
            {
                // AccountInfo.CurCoin assigns the coin total here, so this count follows the
                // account's coins and fires CollectCoinEvent whenever they change.
                collectCoinCounts = value;
                if (CollectCoinEvent != null)
                {
                    CollectCoinEvent(collectCoinCounts);
                }
            }
        }

        public int Collect_L_ColorfulStarCounts {
            get { return collectColorfulStarCounts; }
            set
            {
                collectColorfulStarCounts = value;
                if (CollectColorfulStarEvent != null)
                {
                    CollectColorfulStarEvent(collectColorfulStarCounts);
                }
            }
        }

        public int PerfectDefeatCounts {
            get { return perfectDefeatCounts; }
            set
            {
                perfectDefeatCounts = value;
                // This goes through the property, so MaxPerfectDefeatEvent fires on each set,
                // before PerfectDefeatEvent, even when the maximum is unchanged. With a maximum of
                // 5, setting 3 keeps 5, raises MaxPerfectDefeatEvent(5) and then
                // PerfectDefeatEvent(3). Setting 0 resets the current count but keeps the maximum.
                MaxPerfectDefeatCounts = Mathf.Max(value, maxPerfectDefeatCounts);
                if (PerfectDefeatEvent != null)
                {
                    PerfectDefeatEvent(perfectDefeatCounts);
                }
            }
        }

        public int BreakSnowmanCounts
        {
            get { return breakSnowmanCounts; }
            set
            {
                breakSnowmanCounts = value;
                if (BreakSnowmanEvent != null)
                {
                    // Passes value, which equals the breakSnowmanCounts just stored.
                    BreakSnowmanEvent(value);
                }
            }
        }

        public int MaxPerfectDefeatCounts
        {
            get { return maxPerfectDefeatCounts; }
            set
            {
                // Setting the maximum directly skips the Max check, so a lower value replaces it.
                maxPerfectDefeatCounts = value;
                if (MaxPerfectDefeatEvent != null)
                {
                    MaxPerfectDefeatEvent(value);
                }
            }
        }

        public int SkillUseCounts
        {
            get { return skillUseCounts; }
            set
            {
                // As with every counter here, handlers receive the stored total, not the change.
                skillUseCounts = value;
                if (skillUseEvent != null)
                {
                    skillUseEvent(skillUseCounts);
                }
            }
        }
        #endregion
    }
}
