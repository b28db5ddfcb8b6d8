/*
 * Bindable data for one slot in the three-slot account skill row: icon, current level and whether
 * it can still be upgraded. AccountSkillModel fills it, and the plain id field is not a bound
 * property.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class AccountSkillItemContext : Context
    {
        public int id;
        private readonly Property<Sprite> iconProperty = new Property<Sprite>();

        private readonly Property<int> lvlProperty = new Property<int>();

        /// <summary>
        /// AccountSkillModel sets this to true only while the level is below 100.
        /// </summary>
        private readonly Property<bool> canUpProperty = new Property<bool>();

       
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
        /// 获取一个值
        /// </summary>
        public bool canUp
        {
            get { return this.canUpProperty.Value; }
            set { this.canUpProperty.Value = value; }
        }

    }

}
