/*
 * Data-bound holder for an achievement award: an id plus an icon and a count.
 */
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    public class AchievementAwardContext : Context
    {
        /// <summary>
        /// A plain field, so changing it does not notify bound views the way icon and count do.
        /// </summary>
        public string id;
        private readonly Property<UnityEngine.Sprite> iconProperty = new Property<UnityEngine.Sprite>();
        private readonly Property<int> countProperty = new Property<int>();

        public UnityEngine.Sprite icon
        {
            get { return iconProperty.Value; }
            set { iconProperty.Value = value; }
        }

        public int count
        {
            get { return countProperty.Value; }
            set { countProperty.Value = value; }
        }
    }
}
