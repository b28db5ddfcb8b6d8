/*
 * Loads the "CollectionPropData" config table from DBMgr and returns the "Count" column value for
 * a given id.
 */
using System.Collections.Generic;
using UnityEngine;
using SolbeTro;
using CustomET;

namespace SolbeTro
{
    public class CollectionPropModel : Singleton<CollectionPropModel>
    {

        Dictionary<int, Dictionary<string, string>> monsConfig;

        public CollectionPropModel()
        {
        }

        public void Init()
        {
            monsConfig = Singleton<DBMgr>.Instance.GetConfigDic("CollectionPropData");
        }

        /// <summary>
        /// Init must run first. An unknown id or a missing "Count" key makes the dictionary indexer
        /// throw KeyNotFoundException.
        /// </summary>
        public int GetCount(int id)
        {
            return monsConfig[id]["Count"].ToInt();
        }
    }
}
