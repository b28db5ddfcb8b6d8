/*
 * Reacts to road trigger colliders to drive section streaming: entering a section's start collider
 * recycles the previous section, and reaching its leave collider clears the tracked collider lists
 * and builds the next section.
 */
using UnityEngine;

namespace SolbeTro
{
    public class SectionCheck : MonoBehaviour
    {
        /// <summary>
        /// Static, so it is shared by every SectionCheck; the same collider firing twice in a row
        /// is ignored, even across start and end checks.
        /// </summary>
        [HideInInspector]
        public static Collider preCollider = null;

        void OnTriggerEnter(Collider col)
        {
            //切换地形
            if (col.CompareTag("RoadStart"))
            {
                if (SectionMgr.Instance.CurSectionList.IsSectionEnterCollider(col.transform))
                {
                    if (col == preCollider)
                    {
                        return;
                    }
                    preCollider = col;

                    SectionMgr.Instance.CurSectionList.RecyclePreSection();
                }
            }
            else if (col.CompareTag("RoadEnd"))
            {
                if (SectionMgr.Instance.CurSectionList.IsSectionLeaveCollider(col.transform))
                {
                    if (col == preCollider)
                    {
                        return;
                    }
                    preCollider = col;

                    SectionMgr.Instance.CurSectionList.enterCollderList.Clear();
                    SectionMgr.Instance.CurSectionList.leaveColliderList.Clear();

                    SectionMgr.Instance.CurSectionList.CreateNextSection();
                }
            }
        }

    }
}
