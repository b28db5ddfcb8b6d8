/*
 * Breakable item that takes HP hits. Each hit, through GetItem or BeAttack, costs one HP, sends
 * one silver pickup toward the role and adds one coin. CheckHP then shakes the model, or at zero
 * HP breaks the item. Breaking plays an ice effect, removes the item from EnlargeSpaceCheck, drops
 * a reward scaled by HP and despawns the item to "ItemsPool".
 */
using System.Collections;
using CustomET;
using SolbeTro;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
	public class SpecialSpaceItem : ItemBase
	{

		public int HP = 2;
		private int curHP;
		public Transform model;
		private Vector3 modelPos;
		private Vector3 shakeDelta = Vector3.zero;
		private float shakeOffset = 0.1f;
		public BreakPSType PsType;
		/// <summary>
		/// Lets GetItem count as a hit only once per spawn, and Init sets it back to true. BeAttack
		/// has no such guard.
		/// </summary>
		private bool firstGetItem = true;

		public enum BreakPSType
		{
			Big,
			Small
		}

		public override void Init()
		{
			base.Init();
			curHP = HP;
			modelPos = model.localPosition;
			firstGetItem = true;
			// Only items that need more than one hit get an active "RoadCollider".
			gameObject.FindChildByName("RoadCollider").SetActive(HP > 1);
		}

		public override void GetItem()
		{
			if (!firstGetItem)
			{
				return;
			}
			firstGetItem = false;
			BeAttack();
		}

		public void BeAttack()
		{
			curHP = curHP - 1;
			DropItem();
			CheckHP();
		}

		private void DropItem()
		{
			Vector3 firstPos = RoleController.Instance.transform.position + new Vector3(2.5f, 2.3f, -7f);
			var posArray = new Vector3(2f, 3.1f, 4.36f);
			PickupItemMgr.Instance.PickupItem_model(PickupItemMgr.ModelName.Silver, firstPos, posArray, 0.4f);
			GameInfo.Instance.AccountCheck.CurCoin += 1;
		}

		private void BreakDrop(int count)
		{
			// A negative count returns early; a count of zero just runs no loop.
			if (count < 0)
			{
				return;
			}
			for (int i = 0; i < count; i++)
			{
				Vector3 firstPos = RoleController.Instance.transform.position + new Vector3(2.5f, 2.3f, -7f);
				var posX = Random.Range(1.5f, 2.1f);
				var posY = Random.Range(0.8f, 1.1f);
				var posArray = new Vector3(posX, posY, 4.36f);
				PickupItemMgr.Instance.PickupItem_model(PickupItemMgr.ModelName.Silver, firstPos, posArray, 0.3f);
				GameInfo.Instance.AccountCheck.CurCoin += 1;
			}
		}
		/// <param name="coinCount">金币</param>
		/// <param name="silverCount">银币</param>
		private void BigBreakDrop(int coinCount, int silverCount)
		{
			// The flat 50 coins are added here whatever coinCount and silverCount are passed.
			GameInfo.Instance.AccountCheck.CurCoin += 50;
			Vector3 firstPos = transform.position + new Vector3(-1f, 2.5f, -7f);
			var posArray = new Vector3(0.8f, 4.1f, 4.36f);
			PickupItemMgr.Instance.PickupItem_boss(firstPos, coinCount, silverCount, posArray);
		}

		public void CheckHP()
		{
			if (curHP <= 0)
			{
				BreakItem();
				// HP of 5 or more gets the boss-style drop: 4 to 9 coins and 20 to 39 silver,
				// because integer Random.Range excludes the maximum. HP 2 to 4 gets a scaled
				// silver drop. HP 1 gets nothing beyond the per-hit drop.
				if (HP >= 5)
				{
					BigBreakDrop(Random.Range(4, 10), Random.Range(20, 40));
				}
				else if (HP >= 2)
				{
					// For HP 2, num is 5, min is (int)3.5 = 3 and max is (int)6.5 = 6, giving 3 to
					// 5 pieces. For HP 3, num is 7, min is 4 and max is 9, giving 4 to 8.
					var num = 5 + 2 * (HP - 2);
					var minNum = (int)(num * 0.7f);
					var maxNum = (int)(num * 1.3f);
					BreakDrop(Random.Range(minNum, maxNum));
				}
			}
			else
			{
				ShakeItem();
			}
		}

		private void ShakeItem()
		{
			StopCoroutine("ShakeItemIE");
			StartCoroutine("ShakeItemIE");
		}

		IEnumerator ShakeItemIE()
		{
			float count = 0;
			// Resetting to the rest position first means a restarted shake never builds on an
			// earlier offset.
			model.localPosition = modelPos;
			// Jitters the model by up to 0.1 on x and y each frame for about a quarter of a
			// second, then puts it back.
			while (count <= 0.25f)
			{
				count += Time.smoothDeltaTime;
				shakeDelta.x = Random.Range(-shakeOffset, shakeOffset);
				shakeDelta.y = Random.Range(-shakeOffset, shakeOffset);
				model.localPosition = modelPos + new Vector3(shakeDelta.x, shakeDelta.y, 0);
				yield return new WaitForEndOfFrame();
			}
			model.localPosition = modelPos;
			shakeDelta = Vector3.zero;
		}

		private void BreakItem()
		{
			if (PsType == BreakPSType.Big)
			{
				RunscenePSMgr.Instance.PlayItemEffect(transform.position + new Vector3(1, 1, -1.8f), "SW_ICE_efect(b)");
			}
			else if (PsType == BreakPSType.Small)
			{
				RunscenePSMgr.Instance.PlayItemEffect(transform.position + new Vector3(1, 1, -1.8f), "SW_ICE_efect(s)");
			}
			EnlargeSpaceCheck.Instance.RemoveSSItemFromList(this);

			// Only an active item is despawned, and the pool is looked up here if it was never
			// set.
			if (gameObject.activeInHierarchy)
			{
				if (pool == null)
				{
					pool = PoolManager.Pools["ItemsPool"];
				}
				pool.Despawn(transform);
			}
		}

	}
}
