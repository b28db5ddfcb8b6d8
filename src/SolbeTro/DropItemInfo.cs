/*
 * Accumulates drop counts per item id for one run, inserting an id on its first drop. It passes
 * the live dictionary to DropItemChangeEvent after each change.
 */
using UnityEngine;
using System.Collections.Generic;
namespace SolbeTro
{
    public class DropItemInfo : MonoBehaviour
    {
        public delegate void DropItemHandle(Dictionary<int, int> item);

        public DropItemHandle DropItemChangeEvent;

        private Dictionary<int, int> _DropItemCount;

        public DropItemInfo Init()
        {
            _DropItemCount = new Dictionary<int, int>();

            return this;
        }

        /// <summary>
        /// Adds to any earlier count: two calls for id 7 with the default count leave 7 mapped to
        /// 2.
        /// </summary>
        public void SetDropItemCount(int id,int count = 1)
        {
            if (_DropItemCount.ContainsKey(id))
            {
                _DropItemCount[id] += count;
            }
            else
            {
                _DropItemCount.Add(id, count);
            }
            if (DropItemChangeEvent != null)
            {
                DropItemChangeEvent(_DropItemCount);
            }
        }

        public Dictionary<int, int> GetDropItemCount()
        {
            return _DropItemCount;
        }
    }
}
