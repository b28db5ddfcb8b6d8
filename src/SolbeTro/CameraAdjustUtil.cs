/*
 * Plays a sequence of camera offset steps, read from child CameraAdjustPoint objects, when the
 * item is picked up. Each step tweens CameraFollow.instace.cameraPosOffset to its Delta over
 * ChangeTime. The KeepOffset coroutine then holds that offset for KeepTime, advances index and
 * calls SetCameraOffset again. After the last step the offset tweens back to zero over 0.5 seconds
 * and the item returns itself to its pool.
 */
using DG.Tweening;
using DG.Tweening.Core;
using SolbeTro;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
	public class CameraAdjustUtil : ItemBase
	{
		private struct AdjustInfo
		{
			public Vector3 Delta;
			public float ChangeTime;
			public float KeepTime;
		}

		private List<AdjustInfo> adjustInfo;
		private int index;
		public override void GetItem()
		{
			// The list is rebuilt on every pickup, in child order, and children without a
			// CameraAdjustPoint are skipped. If none are found, the offset goes back to zero at
			// once and the item is despawned.
			adjustInfo = new List<AdjustInfo>();
			for (int i = 0; i < transform.childCount; i++)
			{
				CameraAdjustPoint point;
				if ((point = transform.GetChild(i).GetComponent<CameraAdjustPoint>()) != null)
				{
					AdjustInfo info = new AdjustInfo();
					info.Delta = point.Delta;
					info.ChangeTime = point.ChangeTime;
					info.KeepTime = point.KeepTime;
					adjustInfo.Add(info);
				}
			}
			index = 0;
			SetCameraOffset();
		}

		void SetCameraOffset()
		{
			if (index >= adjustInfo.Count)
			{
				//回归参照点
				DOTween.To(
					() => CameraFollow.instace.cameraPosOffset,
					x => CameraFollow.instace.cameraPosOffset = x,
					Vector3.zero,
					0.5f)
					.SetEase(Ease.Linear);

				//回收自身
				if (pool.IsSpawned(transform))
				{
					pool.Despawn(transform);
				}
				return;
			}
			//逐渐到达目标，维持在目标一定时间
			DOTween.To(
				() => CameraFollow.instace.cameraPosOffset,
				x => CameraFollow.instace.cameraPosOffset = x,
				adjustInfo[index].Delta,
				adjustInfo[index].ChangeTime)
				.SetEase(Ease.Linear)
				.OnComplete(() =>
				{
					// Stopping first means only one KeepOffset coroutine runs at a time, even if
					// an earlier hold is still waiting.
					StopCoroutine("KeepOffset");
					StartCoroutine("KeepOffset");
				});
		}

		IEnumerator KeepOffset()
		{
			yield return new WaitForSeconds(adjustInfo[index].KeepTime);
			index++;
			SetCameraOffset();
		}

	}
}
