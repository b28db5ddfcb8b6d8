/*
 * Snaps a bound horizontal scroll position to evenly spaced pages. The view writes its normalized
 * position to ScrollPosGet, and the listener rounds it to the nearest page and writes that to
 * ScrollPosSet. CurPosIndex, the 1-based page, drives the left and right arrow flags and reports
 * page changes through selectPartner. InitPos, UpPage and NextPage set the position directly,
 * using the same rounding.
 */
using System;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
	public class ScrollPageContext : Context {

		private float CurPos;


		private readonly Property<Vector2> ScrollPosSetProperty = new Property<Vector2>();
		private readonly Property<Vector2> ScrollPosGetProperty = new Property<Vector2>();
		private readonly Property<bool> LiftShowProperty = new Property<bool>();
		private readonly Property<bool> RightShowProperty = new Property<bool>();

		private System.Action<int> SelectPartner;
		int curPosIndex = 1;
		int CurPosIndex {
			get {
				return curPosIndex;
			}
			set {
				curPosIndex = value;
				// RightShow holds until the last page, index ItemCount + 1; LiftShow holds from
				// page 2 on.
				RightShow = curPosIndex < ItemCount + 1;
				LiftShow = curPosIndex > 1;
			}
		}

		int ItemCount = 1;//有几个子节点
		public ScrollPageContext (int itemCount,System.Action<int> selectPartner) {
			// Stored as the number of gaps between pages: 5 items give 4, so the pages sit at 0,
			// 0.25, 0.5, 0.75 and 1.
			ItemCount = itemCount - 1;
			SelectPartner = selectPartner;
			RegisterListener ("ScrollPosGet", changeScroll);
		}

		public void InitPos(int index)
		{
			CurPosIndex = index;
			// Index 3 with ItemCount 4 gives 0.5; this path does not call selectPartner.
			CurPos = (float)(CurPosIndex -1) / ItemCount;
			ScrollPosSet = new Vector2 (CurPos, 0);
		}
		public Vector2 ScrollPosSet {
			get {
				return this.ScrollPosSetProperty.Value;
			}
			set {
				this.ScrollPosSetProperty.Value = value;
			}
		}

		public Vector2 ScrollPosGet {
			get {
				return this.ScrollPosGetProperty.Value;
			}
			set {
				this.ScrollPosGetProperty.Value = value;
			}
		}

		public bool RightShow {
			get {
				return this.RightShowProperty.Value;
			}
			set {
				this.RightShowProperty.Value = value;
			}
		}

		public bool LiftShow {
			get {
				return this.LiftShowProperty.Value;
			}
			set {
				this.LiftShowProperty.Value = value;
			}
		}
		void changeScroll (object o) {
			Vector2 v = (Vector2)o;
			// A reported position that is already within 1e-5 of the snapped value is left alone.
			if (Mathf.Abs (ScrollPosSet.x - v.x) <= 1e-05f) {
				return;
			}
			else {
				CurPos = v.x = GetPosX(v.x);
				ScrollPosSet = v;
			}
		}

		float GetPosX(float pos) {
			float per = 1.0F / ItemCount;//单位
			// With ItemCount 4 and pos 0.6: per is 0.25, index is 2 and the remainder 0.1 is below
			// 0.125, so it returns 0.5 and the page index becomes 3. Pos 0.64 leaves a remainder
			// of 0.14 and snaps up to 0.75, page 4.
			int index = (int)(pos / per);//整数部分
			float value = pos % per;//余数
			int curBestIndex = value > per / 2 ? index + 1 : index;
			// selectPartner fires only when the page index actually changes.
			if (CurPosIndex != curBestIndex + 1) {
				CurPosIndex = curBestIndex + 1;
				SelectPartner (CurPosIndex);
			}
			return curBestIndex * per;
		}

		public void UpPage() {
            CurPos -= 1.0F / ItemCount;
			// Clamped into 0 to 1 before snapping, so paging cannot step past the first or last
			// page.
			CurPos = Mathf.Max (0.0f, CurPos);
			CurPos = GetPosX(CurPos);
			ScrollPosSet = new Vector2( CurPos, 0);
		}

        public void NextPage() {
			CurPos += 1.0F / ItemCount;
			CurPos = Mathf.Min (1.0f, CurPos);
			CurPos = GetPosX(CurPos);
			ScrollPosSet = new Vector2 (CurPos, 0);
		}
	}
}
