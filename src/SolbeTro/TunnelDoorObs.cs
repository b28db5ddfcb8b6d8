/*
 * Obstacle whose pickup happens only when the Playing_tunnel fixed bonus is enabled. It then runs
 * the base handling and removes itself: back into ItemsPool if that pool spawned it, otherwise by
 * deactivating.
 */
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
	public class TunnelDoorObs : ObstacleBase
	{
        public override void Init()
        {
            base.Init();

            
        }

        public override void GetItem()
        {
            if (!GameInfo.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Playing_tunnel))
                return;
            base.GetItem();

            if (transform.gameObject.activeInHierarchy)
            {
                // The pool is looked up the first time it is needed.
                if (pool == null)
                {
                    pool = PoolManager.Pools["ItemsPool"];
                }
                if (pool.IsSpawned(this.transform))
                {
                    pool.Despawn(this.transform);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
