/*
 * Keeps a running chain of sections built from a list of section ids. Init builds the first
 * section. CreateNextSection appends the next id at the previous section's end point, and
 * RecyclePreSection drops the oldest. The enter/leave collider lists let callers recognise section
 * boundaries, and the chain also supplies the nearest safe reborn point.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolbeTro
{
	public class SectionList : MonoBehaviour
	{
		List<string> sectionIDList = new List<string>();
		List<Section> sectionList = new List<Section>();

		private int sectionIndex;

		public List<Transform> enterCollderList = new List<Transform>();
		public List<Transform> leaveColliderList = new List<Transform>();

		/// <summary>
		/// Only idList[0] is built here. sectionIndex stays 0, so CreateNextSection continues with
		/// index 1.
		/// </summary>
		public void Init(List<string> idList, SectionInfo firstInfo)
		{
			var section = CreateSection(idList[0]);
			section.Info = firstInfo;  
			section.Info.Parent = transform;
			section.transform.localPosition = firstInfo.Pos;
			section.ReSortElement();
			sectionIDList = idList;
		}

		// 新建一个段
		Section CreateSection(string ID)
		{
			Transform newSectionTrans = new GameObject("Section").transform;
			Section section = newSectionTrans.gameObject.AddComponent<Section>();
			newSectionTrans.parent = transform;
			section.CreateSectionByID(ID);
			sectionList.Add(section);

			return section;
		}

		public void RecycleSectionList()
		{
			for (int i = sectionList.Count - 1; i >= 0; i--)
			{
				sectionList[i].RecycleSection();
			}

			GameObject.Destroy(gameObject);
		}

		#region  Check Collider

		public bool IsSectionEnterCollider(Transform trans)
		{
			if (enterCollderList.IndexOf(trans) >= 0)
			{
				return true;
			}
			return false;
		}

		public bool IsSectionLeaveCollider(Transform trans)
		{
			if (leaveColliderList.IndexOf(trans) >= 0)
			{
				return true;
			}
			return false;
		}


		#endregion
		#region manager see or recycle

		// 生成下一段
		public void CreateNextSection()
		{
			// After the last id, the index wraps to 1, skipping the first id. With four ids the
			// order is 0,1,2,3,1,2,3. In findGem mode the id list is refetched first.
			if (sectionIndex <= sectionIDList.Count - 2)
			{
				++sectionIndex;
			}
			else
			{
				if (GlobalVarMgr.CurFightType == FightType.findGem)
				{
					SectionMgr.Instance.sectionIDList = CsvDataBase<LevelRoadData>.Instance.GetSectionIDList(SectionMgr.Instance.FindGemTargetID, true, false);
					sectionIDList = SectionMgr.Instance.sectionIDList;
				}
				sectionIndex = sectionIDList.Count > 1 ? 1 : 0;
			}

			Section nextSection = CreateSection(sectionIDList[sectionIndex]);
				
			// 设置新段的位置
			Section section = sectionList[sectionList.Count - 2];
          	nextSection.transform.position = section.endPosition.position;
			nextSection.ReSortElement();

			SectionInfo newInfo = new SectionInfo();
			newInfo.Pos = nextSection.transform.position;
			newInfo.SectionColDistance = section.Info.SectionColDistance;
			newInfo.Parent = section.Info.Parent;
			nextSection.Info = newInfo;
		}

		// 回收前一段
		public void RecyclePreSection()
		{
			// At least one section is always kept.
			if (sectionList.Count < 2)
			{
				return;
			}
			sectionList[0].RecycleSection();
			sectionList.RemoveAt(0);
		}

		#endregion

		public Vector3 GetNearestSafeRebornPointPos(Vector3 playerPos)
		{
			List<Vector3> secRoadSafeRebornPointPosList = new List<Vector3>();
			for (int i = 0; i < sectionList.Count; i++)
			{
				// Points are gathered from sections whose origin lies behind the player, or from
				// any section while nothing has been gathered yet. Points behind the player are
				// skipped.
				if (sectionList[i].transform.position.x < playerPos.x || secRoadSafeRebornPointPosList.Count == 0)
				{
					for (int j = 0; j < sectionList[i].roadSafeRebornPointList.Count; j++)
					{
						if (sectionList[i].roadSafeRebornPointList[j].position.x < playerPos.x)
						{
							continue;
						}
						secRoadSafeRebornPointPosList.Add(sectionList[i].roadSafeRebornPointList[j].position);
					}
				}
			}
			// Only candidates closer than 2000 can replace minIndex. If none is, the first
			// candidate is returned, and with no candidates the player's own position is returned.
			float minDis = 2000f;
			float dis;
			int minIndex = 0;
			for (int i = 0; i < secRoadSafeRebornPointPosList.Count; i++)
			{
				dis = Vector3.Distance(secRoadSafeRebornPointPosList[i], playerPos);
				if (dis < minDis)
				{
					minIndex = i;
					minDis = dis;
				}
			}
			if (secRoadSafeRebornPointPosList.Count == 0)
			{
				return playerPos;
			}
			return secRoadSafeRebornPointPosList[minIndex];
		}
	}
}
