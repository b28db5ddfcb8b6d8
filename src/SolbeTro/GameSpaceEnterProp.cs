/*
 * On Init, plays the first child particle system it finds and schedules Recycle after that
 * system's duration. Recycle returns the item to "ItemsPool".
 */
using UnityEngine;
using PathologicalGames;

namespace SolbeTro
{
    /// <summary>
    /// 游戏主场景入口，暂不使用
    /// 某场景设计缺陷的补足物
    /// </summary>
    public class GameSpaceEnterProp : PropsBase
    {

        public override void Init()
        {
            base.Init();
            ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
            float dalay = ps.duration;
            ps.Play();
            Invoke("Recycle", dalay);
        }

        void Recycle()
        {
            if (pool == null)
            {
                pool = PoolManager.Pools["ItemsPool"];
            }
            // Only an active object is despawned, so a Recycle that fires after the item has been
            // deactivated does nothing.
            if (transform.gameObject.activeInHierarchy)
            {
                pool.Despawn(transform);
            }
        }
    }
}
