/*
 * Finds obstacles ahead of the partner by sweeping a trigger box from local x 1 to 4 over
 * RecheckDuration and collecting the ObstacleBase of each "Item"-tagged collider it enters.
 * PartnerSkill starts the sweep, then reads and trims ObstaclesList.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using CustomET;

namespace SolbeTro
{
    public class PartnerSkillCheck : MonoBehaviour
    {
        /// <summary>
        /// Only Recheck clears this list; PartnerSkill removes inactive entries itself.
        /// </summary>
        [HideInInspector]
        public List<ObstacleBase> ObstaclesList;
        BoxCollider checkCol;
        [HideInInspector]
        public float RecheckDuration = 0.1f;

        /// <summary>
        /// Local x at which the sweep ends.
        /// </summary>
        float target = 4;


        private void Awake()
        {
            ObstaclesList = new List<ObstacleBase>();
            checkCol = GetComponent<BoxCollider>();
        }

        private void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        private void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        /// <summary>
        /// Holds the sweep tween still during a game pause.
        /// </summary>
        private void PauseEvent(bool isPause)
        {
            if(isPause)
            {
                checkCol.transform.DOPause();
                return;
            }
            
            checkCol.transform.DOPlay();
        }

        public void Recheck()
        {
            ObstaclesList.Clear();
            checkCol.transform.localPosition = new Vector3(1, 0, 0);
            checkCol.transform.DOLocalMoveX(target, RecheckDuration);
        }


        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Item"))
            {
                ObstacleBase obs;
                // Searching the parents lets a child collider of an obstacle register its
                // obstacle.
                if ((obs = other.transform.FindComponentInParents<ObstacleBase>()) != null)
                {
                    ObstaclesList.Add(obs);
                }
            }
        }

    }
}
