/*
 * Holds the bindable data for one daily-task row. Values shown by the view sit in Property<T>
 * wrappers, so their setters notify bindings, while id, isSpecail and gotoPage are plain fields
 * read by code. EveryDayTaskModel.GetContext builds these rows, and EveryDayTaskItemMono reads one
 * back when its get button is pressed.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class EveryDayTaskItemContext : Context
    {
        /// <summary>
        /// The row key in the EveryDayTask config and in the saved state table, or 1 for the
        /// special task, whose row comes from EveryDaySpecialTask.
        /// </summary>
        public int id;
        /// <summary>
        /// Chooses where a claim is saved: per-id public info for regular tasks, or a single
        /// game-info value for the special task.
        /// </summary>
        public bool isSpecail;

        public string gotoPage;

        private readonly Property<string> missionDescProperty = new Property<string>();
        private readonly Property<AchievementAwardContext> award1Property = new Property<AchievementAwardContext>();
        private readonly Property<AchievementAwardContext> award2Property = new Property<AchievementAwardContext>();
        private readonly Property<int> activityProperty = new Property<int>();
        private readonly Property<int> tagetNumProperty = new Property<int>();
        private readonly Property<int> curNumProperty = new Property<int>();
        /// <summary>
        /// GetContext sorts rows by this state and uses its integer value to index the colour
        /// tables for color1 and color2.
        /// </summary>
        private readonly Property<EveryDayTaskState> eveyDayTaskStateProperty = new Property<EveryDayTaskState>();
        private readonly Property<Color> color1Property = new Property<Color>();
        private readonly Property<Color> color2Property = new Property<Color>();

        public string missionDesc { set { missionDescProperty.Value = value; } get { return missionDescProperty.Value; } }
        public AchievementAwardContext award1
        {
            set { award1Property.Value = value; }
            get { return award1Property.Value; }
        }
        public AchievementAwardContext award2
        {
            get { return award2Property.Value; }
            set { award2Property.Value = value; }
        }
        public int activity
        {
            get { return activityProperty.Value; }
            set { activityProperty.Value = value; }
        }

        public int tagetNum
        {
            get { return tagetNumProperty.Value; }
            set { tagetNumProperty.Value = value; }
        }
        public int curNum
        {
            get { return curNumProperty.Value; }
            set { curNumProperty.Value = value; }
        }
        public EveryDayTaskState eveyDayTaskState
        {
            get { return eveyDayTaskStateProperty.Value; }
            set { eveyDayTaskStateProperty.Value = value; }
        }
        public Color color1
        {
            get { return color1Property.Value; }
            set { color1Property.Value = value; }
        }
        public Color color2
        {
            get { return color2Property.Value; }
            set { color2Property.Value = value; }
        }

        public void ClickGetBtn()
        {
        }

        /// <summary>
        /// Copies every field and property from source to target, including the plain fields that
        /// bindings do not observe, so target takes on the whole row.
        /// </summary>
        public static void CopyTo(EveryDayTaskItemContext source, EveryDayTaskItemContext target)
        {
            target.id = source.id;
            target.missionDesc = source.missionDesc;
            target.award1 = source.award1;
            target.award2 = source.award2;
            target.activity = source.activity;
            target.tagetNum = source.tagetNum;
            target.curNum = source.curNum;
            target.eveyDayTaskState = source.eveyDayTaskState;
            target.gotoPage = source.gotoPage;
            target.color1 = source.color1;
            target.color2 = source.color2;
            target.isSpecail = source.isSpecail;
        }

        /// <summary>
        /// Opens the page named by gotoPage, which is taken from the task's config row.
        /// </summary>
        public void ClickGoToBtn()
        {
            MonoSingletonBase<ContextMgr>.Instance.UI.SetPage(gotoPage);
        }
    }
}
