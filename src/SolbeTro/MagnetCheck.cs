/*
 * A sphere trigger that queues Item-tagged props whose direct parent has a PropsBase. Update
 * starts one absorb animation per frame toward this transform, and Magnet sets the pull radius.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CustomET;

namespace SolbeTro
{
    public class MagnetCheck : MonoBehaviour
    {
        public static MagnetCheck Instance;

        private SphereCollider magnetCollider;

        public Queue<PropsBase> toDealItems = new Queue<PropsBase>();

        void Awake()
        {
            Instance = this;
            magnetCollider = GetComponent<SphereCollider>();
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Item"))
            {
                PropsBase item = null;
                // Only the collider's direct parent is checked, not the collider's own object.
                if ((item = col.transform.parent.GetComponent<PropsBase>()) != null)
                {
                    toDealItems.Enqueue(item);
                }
            }
        }

        void Update()
        {
            if (toDealItems.Count > 0)
            {
                // One per frame: five props entering on the same frame are absorbed over five
                // frames. A prop entering twice is queued twice.
                toDealItems.Dequeue().UseAbsorbAnim(transform, 0f);
            }
        }

        /// <summary>
        /// Large 5, Middle 1, Small 0.45. None shrinks the radius to 0.01 rather than disabling the
        /// collider.
        /// </summary>
        public void Magnet(MagnetColliderType type)
        {
            switch (type)
            {
                case MagnetColliderType.Large:
                    magnetCollider.radius = 5f;
                    break;

                case MagnetColliderType.Middle:
                    magnetCollider.radius = 1f;
                    break;

                case MagnetColliderType.Small:
                    magnetCollider.radius = 0.45f;
                    break;

                case MagnetColliderType.None:
                    magnetCollider.radius = 0.01f;
                    break;
            }
        }

        public enum MagnetColliderType
        {
            Large,
            Middle,
            Small,
            None,
        }
    }
}
