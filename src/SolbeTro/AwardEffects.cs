/*
 * Plays one reward effect under this transform and returns how long the caller should wait before
 * the page may be closed.
 */
using UnityEngine;
namespace SolbeTro
{
    public class AwardEffects : MonoBehaviour
    {
        public GameObject AchievementFinishEffect;

        /// <summary>
        /// 表现类
        /// </summary>
        /// <param name="effect">特效名字</param>
        /// <returns>当返回某个时间时，才取消，不然会显示的时候，用户就操作了，导致页面关闭</returns>
        public float Show(string effect)
        {
            //取消其他显示
            for (int i = 0; i < this.transform.childCount; i++)
            {
                // Hiding runs before the requested effect is switched on, so that effect ends up
                // the only active child. If it is itself a child, it is turned off and then back
                // on.
                if (this.transform.GetChild(i).gameObject.activeSelf)
                {
                    this.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            if (effect == "AchievementFinishEffect")
            {
                AchievementFinishEffect.gameObject.SetActive(true);
                return 0.5f;
            }
            return 0;
        }



    }
}
