/*
 * Base of every item the run scene spawns from the "ItemsPool" pool: pickups, obstacles,
 * ornaments and markers. Init runs after each spawn and readies the pool. GetItem runs when the
 * role touches the item and ExitItem when it leaves it; both do nothing here, so the subclasses
 * say what a touch means. Reset puts the item back in its pool. ChangeTo swaps the item for
 * another pooled prefab in its place. propertyId is the config id of the item's data, itemDataId
 * its ItemData row, and isUseAbsorbing is set while a magnet pulls the item in, so touches are
 * ignored until it arrives.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

namespace SolbeTro
{
    public class ItemBase : MonoBehaviour
    {
        public enum AssetType
        {
            Model,
            Image
        }

        [HideInInspector]
        public SpawnPool pool;
        public int propertyId;
        public int itemDataId;
        public AssetType assetType = AssetType.Model;
        [HideInInspector]
        public bool isUseAbsorbing;

        public virtual void Init()
        {
            if (pool == null)
            {
                pool = PoolManager.Pools["ItemsPool"];
            }
            isUseAbsorbing = false;
        }

        public virtual void GetItem()
        {
        }

        public virtual void ExitItem()
        {
        }

        /// <summary>
        /// Takes the item out of play: back to the pool it was spawned from.
        /// </summary>
        public virtual void Reset()
        {
            if (pool == null)
            {
                pool = PoolManager.Pools["ItemsPool"];
            }
            if (pool.IsSpawned(transform))
            {
                pool.Despawn(transform);
            }
        }

        /// <summary>
        /// Spawns prefabName where this item stands, under the same group so it is recycled with
        /// the section, initializes it and recycles this item. Returns the new item.
        /// </summary>
        public Transform ChangeTo(string prefabName)
        {
            if (pool == null)
            {
                pool = PoolManager.Pools["ItemsPool"];
            }
            Transform newTrans = pool.Spawn(prefabName);
            newTrans.parent = transform.parent;
            newTrans.position = transform.position;
            newTrans.localRotation = Quaternion.Euler(Vector3.zero);
            newTrans.localScale = Vector3.one;
            newTrans.gameObject.SetActive(true);
            newTrans.GetComponent<ItemBase>().Init();

            transform.DOKill();
            Reset();
            return newTrans;
        }
    }
}
