/*
 * In the boss space, kills any touched monster as a perfect kill with immediate scoring and knocks
 * obstacles away; elsewhere it does nothing.
 */
using UnityEngine;

namespace SolbeTro
{
	public class MonsterSpaceShieldCheck : MonoBehaviour {
		ObstacleBase obstacle;
		MonsterObs monster;


		void OnTriggerEnter(Collider col)
		{
			if (col.CompareTag("Item"))
			{
				monster = col.transform.parent.GetComponent<MonsterObs>();
				if (monster != null)
				{

					if (GameInfo.Instance.isBossSpace)
					{
						monster.killType=KillType.Prefect;

						monster.BeKill();
						//直接加分
						monster.SuccessKillAddValue();
					}
					// Returning here skips the obstacle lookup once a monster is found, even
					// outside the boss space.
					return;
				}

				obstacle = col.transform.parent.GetComponent<ObstacleBase>();
				if (obstacle != null)
				{
					if (GameInfo.Instance.isBossSpace)
					{
						obstacle.AttackAway();

					}
					return;
				}
			}
	    }
	}
}
