/// <summary>
/// 世界窗口据点上下文信息
/// </summary>
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// Data-bind context for one reward entry: icon and count go through Property wrappers, so
    /// bound views can follow their changes, while itemId is a plain field with no change notice.
    /// </summary>
    public class WorldWindowRewardItemContext : Context
    {
        public int itemId;
        private readonly Property<Sprite> iconProperty = new Property<Sprite>();
        private readonly Property<int> countProperty = new Property<int>();

        public Sprite icon
        {
            get { return this.iconProperty.Value; }
            set { this.iconProperty.Value = value; }
        }

        public int count
        {
            get { return this.countProperty.Value; }
            set { this.countProperty.Value = value; }
        }
    }

}
