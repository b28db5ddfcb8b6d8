/*
 * Bindable data for the detail panel of the selected account skill: icon, level, name, formatted
 * description, upgrade cost, whether it can still level and the account level it needs.
 * AccountSkillModel.GetContext fills it. AccountSkillContext.ClickUpGradeBtn reads lvl,
 * needAccountLevel, cost and id from it to decide on and save an upgrade. The id member is a plain
 * field, not a bound property, so changing it does not notify the view.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class AccountSkillSelectedContext : Context
    {
        public int id;
        private readonly Property<Sprite> iconProperty = new Property<Sprite>();

        private readonly Property<int> lvlProperty = new Property<int>();

        private readonly Property<string> nameProperty = new Property<string>();

        private readonly Property<string> descProperty = new Property<string>();

        private readonly Property<int> costProperty = new Property<int>();

        private readonly Property<bool> canUpProperty = new Property<bool>();

        private readonly Property<int> needAccountLevelProperty = new Property<int>();

        public Sprite icon
        {
            get { return this.iconProperty.Value; }
            set { this.iconProperty.Value = value; }
        }

        public int lvl
        {
            get { return this.lvlProperty.Value; }
            set { this.lvlProperty.Value = value; }
        }
        /// <summary>
        /// 获取或设置技能名字
        /// </summary>
        public string name
        {
            get { return this.nameProperty.Value; }
            set { this.nameProperty.Value = value; }
        }
        /// <summary>
        /// 获取一个文本
        /// </summary>
        public string desc
        {
            get { return this.descProperty.Value; }
            set { this.descProperty.Value = value; }
        }

        /// <summary>
        /// This amount is checked against UI gold and then removed as item 1 when an upgrade
        /// succeeds.
        /// </summary>
        public int cost
        {
            get { return this.costProperty.Value; }
            set { this.costProperty.Value = value; }
        }

        public bool canUp
        {
            get { return this.canUpProperty.Value; }
            set { this.canUpProperty.Value = value; }
        }

        /// <summary>
        /// Upgrading is refused while ContextMgr.UI.Level is below this value.
        /// </summary>
        public int needAccountLevel
        {
            get { return this.needAccountLevelProperty.Value; }
            set { this.needAccountLevelProperty.Value = value; }
        }
    }

}
