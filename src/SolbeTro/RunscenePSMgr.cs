/*
 * Spawns particle effects from the "ParticlePool" pool and despawns them on timers. The Instance
 * getter creates a "RunscenePSMgr" object with this component on first use, so the pool is looked
 * up only once. PlayItemEffect places a one-off effect, and PlayeMoveEffect moves one between two
 * local positions. Both hand the spawned transform to a coroutine that puts it back in the pool.
 */
using System.Collections;
using CustomET;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
	public class RunscenePSMgr : MonoBehaviour
	{
		private SpawnPool pool;

		private static RunscenePSMgr instance = null;

		public static RunscenePSMgr Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject instanceObj = new GameObject("RunscenePSMgr");
					instance = instanceObj.AddComponent<RunscenePSMgr>();
					instance.Init();
				}
				return instance;
			}
		}

		private void Init()
		{
			pool = PoolManager.Pools["ParticlePool"];
		}

		/// <summary>
		/// Nothing in this class despawns the effect returned here.
		/// </summary>
		public ParticleSystem GetPSTran(string psName)
		{
			return pool.Spawn(psName).GetComponent<ParticleSystem>();
		}
		/// <summary>
		/// 回收时间必须等于粒子播放时长
		/// </summary>
		public void PlayItemEffect(Vector3 pos, string prefabName, float delay = 0, bool noAddTime = false)
		{
			Transform tran = pool.Spawn(prefabName);
			if (tran == null)
			{
				return;
			}
			ParticleQualityLevel psLv = tran.GetComponent<ParticleQualityLevel>();
			//关闭低画质无法开启的粒子
			if (psLv != null && QualitySetting.QualityLevel < psLv.QualityLevel)
			{
				pool.Despawn(tran);
				return;
			}
			tran.position = pos;
			StartCoroutine(DelayRecycle(tran, delay, noAddTime));
		}

		/// <summary>
		/// The effect plays after delay. It then stays out for another delay when noAddTime is set,
		/// or for delay + 6 otherwise. With delay 0 and the default flag it plays at once and is
		/// despawned after 6 seconds.
		/// </summary>
		IEnumerator DelayRecycle(Transform parti, float delay, bool noAddTime)
		{
			yield return new WaitForSeconds(delay);
			if (parti.GetComponent<ParticleSystem>() != null)
			{
				parti.GetComponent<ParticleSystem>().Play(true);
			}
			if (noAddTime)
			{
				yield return new WaitForSeconds(delay);
			}
			else
			{
				yield return new WaitForSeconds(delay + 6);
			}
			pool.Despawn(parti);
		}

		public void PlayeMoveEffect(Vector3 fromPos, Vector3 toPos, string prefabName, float time = 0.8f,
			Transform parent = null)
		{
			Transform tran = pool.Spawn(prefabName);
			if (tran == null)
			{
				return;
			}
			// The parent is set before localPosition, so fromPos and toPos are in the parent's
			// space, or in world space when parent is null.
			tran.parent = parent;
			tran.localPosition = fromPos;
			tran.GetComponent<ParticleSystem>().Play(true);
			tran.DOLocalMove(toPos, time);

			// The effect is despawned after the same time as the move tween, so it goes back to
			// the pool when the tween ends.
			StartCoroutine(DelayRecycleMoveEffect(tran, time));
		}

		IEnumerator DelayRecycleMoveEffect(Transform particleTran, float time)
		{
			yield return new WaitForSeconds(time);
			pool.Despawn(particleTran);
		}
	}
}
