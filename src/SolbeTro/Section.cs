/*
 * Builds one road section from a cached list of element entries parsed from CSV data. Each entry
 * is turned into an item or road group by ElementGroupMgr and placed under this object. On
 * recycling, every group child is handed back, and the section object is destroyed only when the
 * last recycle completes.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;
using CustomET;

namespace SolbeTro
{
	/// <summary>
	/// 段落元素组， 生成小段落
	/// </summary>
	[ExecuteInEditMode]
	public class Section : MonoBehaviour
	{
		// 最终的缓存表
		public static Hashtable itemCacheTable = new Hashtable();
		/// <summary>
		/// These static caches are shared by all sections and keyed by section id, so each id's
		/// data is parsed only once.
		/// </summary>
		public static Hashtable roadCacheTable = new Hashtable();
		public static Hashtable sectionCacheTable = new Hashtable();
		// 起始点
		public Transform startPosition;
		// 结束点
		public Transform endPosition;
		// 进入、离开碰撞点
		public Transform enterCollider, leaveCollider;
		//路上的安全重生点
		public List<Transform> roadSafeRebornPointList = new List<Transform>();
		public List<Transform> flyDownPointList = new List<Transform>();
		// 配置信息
		public SectionInfo Info;
		// 该段长度
		public float sectionLen;

		RunSceneElementMgr runSceneElementMgr;
		public ElementGroupMgr elementGroupMgr;

		public void CreateSectionByID(string ID)
		{
			elementGroupMgr = gameObject.AddComponent<ElementGroupMgr>().Init(this);

			roadSafeRebornPointList.Clear();
			flyDownPointList.Clear();
			// The id string is converted to an int here and used as the cache key.
			GenerateSection(ID.ToInt());
		}

		public void RecycleSection()
		{
			int childCount = transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				Transform groupTrans = transform.GetChild(i);
				//	把组中生成的所有元素数据回收
				int innerCount = groupTrans.childCount;
				Action onComplete = null;
				// innerCount counts down from the group's child count, and each pass reads child
				// 0.
				for (; innerCount > 0; innerCount--)
				{
					Transform go = groupTrans.GetChild(0);
					// Only the last element of the last group carries the callback that destroys
					// this section.
					if (i + 1 == childCount && innerCount == 1)
					{
						onComplete = () =>
						{
							GameObject.Destroy(gameObject);
						};
					}
					elementGroupMgr.RecycleGroup(go, onComplete);
				}
			}

			elementGroupMgr.Clear();

			roadSafeRebornPointList.Clear();
			flyDownPointList.Clear();
			SectionMgr.Instance.CurSectionList.enterCollderList.Remove(enterCollider);
			SectionMgr.Instance.CurSectionList.leaveColliderList.Remove(leaveCollider);
		}

		void GenerateSection(int id)
		{
			GameObject go = gameObject;
			go.name = "Section:" + id;

			List<RunSceneElementInfo> eleList;
			if (sectionCacheTable.Contains(id))
			{
				eleList = (List<RunSceneElementInfo>)sectionCacheTable[id];
			}
			else
			{
				string innerContent = CsvDataBase<SectionData>.Instance.GetContent(id);
				eleList = RunScenEelementInfoMgr.ExplainContentStr(innerContent);
				sectionCacheTable.Add(id, eleList);
			}

			for (int i = 0; i < eleList.Count; i++)
			{
				RunSceneElementInfo info = eleList[i];
				string prefabName = info.prefabName;
				// Entries take the form "Kind:id", where Kind is ItemGruopGO or RoadGroup. Any
				// other kind logs an error and stops, leaving the groups already placed.
				string[] strArray = prefabName.Split(':');

				Transform itemGroup = null;
				if (strArray[0] == "ItemGruopGO")
				{
					itemGroup = elementGroupMgr.GenerateItemGroupByID(strArray[1], info);
				}
				else if (strArray[0] == "RoadGroup")
				{
					itemGroup = elementGroupMgr.GenerateRoadGroupObjectByID(strArray[1], info);
				}
				else
				{
					UnityEngine.Debug.LogError("error Data");
					return;
				}
					
				itemGroup.parent = go.transform;
				itemGroup.localPosition = info.pos;
				itemGroup.localRotation = info.rotate;
			}
		}

		public void ReSortElement()
		{
			elementGroupMgr.ReSortElement();
		}
	}
}
