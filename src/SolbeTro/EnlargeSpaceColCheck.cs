/*
 * A trigger collider that adds Item-tagged colliders with a SpecialSpaceItem owner to check's list
 * on entry and removes them on exit.
 */
using UnityEngine;

namespace SolbeTro
{
	public class EnlargeSpaceColCheck : MonoBehaviour
	{
        /// <summary>
        /// Assigned in the inspector and used on every trigger event.
        /// </summary>
        public EnlargeSpaceCheck check;

        void OnTriggerEnter(Collider col)
        {
            SpecialSpaceItem item = null;
            if (col.CompareTag("Item"))
            {
                // GetComponentInParent also searches the collider's own object and its ancestors,
                // so child colliders map to their owning item. Repeats are dropped by
                // AddSSItemToKill.
                if ((item = col.transform.GetComponentInParent<SpecialSpaceItem>()) != null)
                {
                    check.AddSSItemToKill(item);
                }
            }
        }

        void OnTriggerExit(Collider col)
        {
            SpecialSpaceItem item = null;
            if (col.CompareTag("Item"))
            {
                if ((item = col.transform.GetComponentInParent<SpecialSpaceItem>()) != null)
                {
                    check.RemoveSSItemFromList(item);
                }
            }
        }
    }
}
