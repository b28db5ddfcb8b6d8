/*
 * Holds the SpecialSpaceItems currently in range. EnlargeSpaceColCheck trigger events add and
 * remove them, AnimatorManager.Attack inspects the first entry, and AttackSSItem hits all of them.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomET;

namespace SolbeTro
{
    public class EnlargeSpaceCheck : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last instance to wake is the one used.
        /// </summary>
        public static EnlargeSpaceCheck Instance = null;

        public List<SpecialSpaceItem> ssiList = new List<SpecialSpaceItem>();

        void Awake()
        {
            Instance = this;
        }
        public void AddSSItemToKill(SpecialSpaceItem ssi)
        {
            if (!ssiList.Contains(ssi))
            {
                ssiList.Add(ssi);
            }
        }

        public void RemoveSSItemFromList(SpecialSpaceItem ssi)
        {
            if (ssiList.Contains(ssi))
            {
                ssiList.Remove(ssi);
            }
        }

        public void AttackSSItem()
        {
            // Walks backwards so that entries removed from the list while the loop runs do not
            // shift the indices still to visit.
            for (int i = ssiList.Count - 1; i >= 0; i--)
            {
                DealSSItem(ssiList[i]);
            }
        }

        void DealSSItem(SpecialSpaceItem ssi)
        {
            ssi.BeAttack();
        }
    }
}
