/*
 * Collects every obstacle whose Item-tagged collider enters its trigger, in a list reachable
 * through the static Instance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolbeTro
{
    public class ObsCheck : MonoBehaviour
    {

        public static  ObsCheck Instance = null;

        public List<ObstacleBase> ObstacleList;

        void Awake()
        {
            Instance = this;
            ObstacleList = new List<ObstacleBase>();//障碍碰撞  检测
        }


        void OnTriggerEnter(Collider col)
        {
            ObstacleBase obstacle = null;

            if (col.CompareTag("Item"))
            {
                obstacle = col.transform.GetComponentInParent<ObstacleBase>();
                if (obstacle != null)
                {
                    // Entries are never removed here, and an obstacle entering again, or through a
                    // second collider, is added again.
                    ObstacleList.Add( obstacle);
                    return;
                }
            }
        }


    }
}
