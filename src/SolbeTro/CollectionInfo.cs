/*
 * Counts collected items per CollectionProp.PropType for one run, starting every defined type at
 * zero. After each increment it hands the live count dictionary to CollectionChangeEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CustomET;
namespace SolbeTro
{
    public class CollectionInfo
    {
        public delegate void CollectionHandle(Dictionary<int, int> item);

        /// <summary>
        /// This is a public delegate field rather than an event, so assigning to it with = replaces
        /// every earlier subscriber.
        /// </summary>
        public CollectionHandle CollectionChangeEvent;

        private Dictionary<int, int> _CollectionCount;

        public CollectionInfo Init()
        {
            _CollectionCount = new Dictionary<int, int>();
            Array allTypes = Enum.GetValues(typeof(CollectionProp.PropType));
            for (int i = 0; i < allTypes.Length; i++)
            {
                _CollectionCount.Add((int)allTypes.GetValue(i).ToString().ToEnum<CollectionProp.PropType>(),0);
            }
            return this;
        }

        public void AddCollectionCount(CollectionProp.PropType type, int count = 1)
        {
            // Init seeded every defined type, so for those types this indexer read finds its key;
            // the default count adds 1.
            _CollectionCount[(int)type] = _CollectionCount[(int)type] + count;
            if(CollectionChangeEvent!=null)
            {
                CollectionChangeEvent(_CollectionCount);
            }
        }

        public Dictionary<int,int> GetCollectionCount()
        {
            // Returns the stored dictionary itself, so edits through it change the counts without
            // raising the event.
            return _CollectionCount;
        }
    }
}
