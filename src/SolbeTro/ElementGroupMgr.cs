/*
 * Turns item and road group IDs into flat lists of element records and hands spawning to a
 * RunSceneElementMgr that it adds to the same GameObject. Each record carries an absolute X used
 * for ordering. Call Init first, then the Generate methods for each group, then ReSortElement, so
 * both lists are in ascending X before the spawner walks them every few physics steps. Group data
 * comes from the shared Section cache tables, which are filled from CSV content on first use.
 * RecycleGroup and Clear undo this work when a section is torn down.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace SolbeTro
{
    public class ElementGroupMgr : MonoBehaviour
    {
        RunSceneElementMgr runSceneElementMgr;


        #region group list

        //加载物品
        public List<RunSceneElementInfo> itemInfoList = new List<RunSceneElementInfo>();
        //加载轨道
        public List<RunSceneElementInfo> roadInfoList = new List<RunSceneElementInfo>();
        #endregion
        #region ElementGroup

        /// <summary>
        /// Must run before any other call, because it creates the spawner that the Generate
        /// methods, RecycleGroup, Clear and ReSortElement all reach through runSceneElementMgr. It
        /// also empties both record lists. Calling it again adds a second spawner component.
        /// </summary>
        public ElementGroupMgr Init(Section section)
        {
            runSceneElementMgr = this.gameObject.AddComponent<RunSceneElementMgr>().Init(this, section);
            itemInfoList.Clear();
            roadInfoList.Clear();
            return this;
        }
        /// <summary>
        /// Builds an empty group object for one item group and appends one record per element to
        /// itemInfoList; nothing is spawned here. ID must be an integer string, or int.Parse
        /// throws. positionX is the group origin plus the element offset along X: with SectionMgr
        /// at x 100, group pos x 20 and element pos x 3, positionX is 123, while pos stays the
        /// local offset used later under the group parent.
        /// </summary>
        public Transform GenerateItemGroupByID(string ID, RunSceneElementInfo groupCon)
        {
            Vector3 originalPos = SectionMgr.Instance.transform.localPosition + groupCon.pos;

            GameObject spaceElementGroup = new GameObject();
            spaceElementGroup.name = "ItemGruopGO:" + ID;
            List<RunSceneElementInfo> itemInfoList;
            int itemID = int.Parse(ID);

            if ((Section.itemCacheTable.Contains(itemID)) && Section.itemCacheTable[itemID] != null && (Section.itemCacheTable[itemID] as List<RunSceneElementInfo>).Count > 0)
            {
                // The cached list is cloned so that setting positionX and parent for this group
                // leaves the cached records unchanged for the next group with the same ID.
                itemInfoList = RunScenEelementInfoMgr.CloneItemList((Section.itemCacheTable[itemID] as List<RunSceneElementInfo>));
            }
            else
            {
                string itemContentStr = CsvDataBase<ItemGroupData>.Instance.GetContent(itemID);
                itemInfoList = RunScenEelementInfoMgr.ExplainContentStr(itemContentStr);
                Section.itemCacheTable[itemID] = itemInfoList;
            }
            for (int i = 0; i < itemInfoList.Count; i++)
            {
                RunSceneElementInfo itemInfo = itemInfoList[i];
                Vector3 tempPos = originalPos + itemInfoList[i].pos;
                itemInfo.positionX = tempPos.x;
                itemInfo.parent = spaceElementGroup.transform;
                this.itemInfoList.Add(itemInfo);
            }

            return spaceElementGroup.transform;
        }
        //根据id获得轨道组
        public Transform GenerateRoadGroupObjectByID(string ID, RunSceneElementInfo groupCon)
        {
            // Road groups follow the item flow: the same origin rule, a cache-or-parse choice
            // against Section.roadCacheTable, and records appended to roadInfoList.
            Vector3 originalPos = SectionMgr.Instance.transform.localPosition + groupCon.pos;
            GameObject roadGroup = new GameObject();
            roadGroup.name = "RoadGroup:" + ID;
            int roadID = int.Parse(ID);
            List<RunSceneElementInfo> roadInfoList;
            if (Section.roadCacheTable.Contains(roadID))
            {
                roadInfoList = RunScenEelementInfoMgr.CloneItemList((Section.roadCacheTable[roadID] as List<RunSceneElementInfo>));
            }
            else
            {
                string roadContentStr = CsvDataBase<RoadGroupData>.Instance.GetContent(roadID);
                roadInfoList = RunScenEelementInfoMgr.ExplainContentStr(roadContentStr);
                Section.roadCacheTable.Add(roadID, roadInfoList);
            }
            for (int i = 0; i < roadInfoList.Count; i++)
            {
                RunSceneElementInfo roadInfo = roadInfoList[i];
                Vector3 tempPos = originalPos + roadInfo.pos;
                roadInfo.positionX = tempPos.x;
                roadInfo.parent = roadGroup.transform;
                this.roadInfoList.Add(roadInfo);
            }
            return roadGroup.transform;
        }
        /// <summary>
        /// An active piece goes back to the road pool if it carries RoadBase, and to the item pool
        /// otherwise; an inactive piece is only reparented. Either way the transform ends up under
        /// the item pool's object, and callback, when given, runs last.
        /// </summary>
        public void RecycleGroup(Transform tran, Action callback)
        {
            if (tran.gameObject.activeInHierarchy)
            {
                if (tran.GetComponent<RoadBase>() != null)
                    runSceneElementMgr.RecycleRoadElement(tran);
                else
                    runSceneElementMgr.RecycleItemElement(tran);
            }

            tran.parent = runSceneElementMgr.itemPool.transform;
            if (callback != null)
                callback();
        }


        /// <summary>
        /// Empties the spawned transform lists and both record lists. The spawner's create and
        /// recycle indices are not reset here; only its Init resets them.
        /// </summary>
        public void Clear()
        {
            runSceneElementMgr.itemList.Clear();
            itemInfoList.Clear();
            runSceneElementMgr.roadList.Clear();
            roadInfoList.Clear();
        }
        /// <summary>
        /// Must follow all Generate calls. The spawner stops at the first record beyond its window,
        /// so an unsorted list would hold back later pieces.
        /// </summary>
        public void ReSortElement()
        {
            runSceneElementMgr.ReSortElement(itemInfoList);
            runSceneElementMgr.ReSortElement(roadInfoList);

        }
        #endregion
    }
}
