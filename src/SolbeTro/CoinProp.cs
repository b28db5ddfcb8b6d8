/*
 * Coin pickup that credits coins and plays silver or gold feedback by coin type. Init re-enables
 * the child named BoxCollider. On first use it also builds a thin trigger box 4 units toward -x
 * that spins the coin when the player enters it; later Inits only reactivate that trigger.
 * HideCollider turns both off. On pickup, the amount comes from CollectionPropModel for the prop's
 * propertyId.
 */
using CustomET;
using DG.Tweening;
using UnityEngine;

namespace SolbeTro
{
    public class CoinProp : PropsBase
    {
        public CoinPropType coinPropType;
        
        /// <summary>
        /// Created once per instance and kept across reuse, so a reused coin never gains a second
        /// trigger.
        /// </summary>
        GameObject rotateTrigger;

        public CoinProp()
        {
        }

        public override void Init()
        {
            base.Init();
            ExtensionTool.FindChildByName(this.gameObject, "BoxCollider").SetActive(true);
            if (rotateTrigger == null)
            {
                rotateTrigger = new GameObject("CoinRotateTrigger");
                // The box is 0.1 thick along x and 4 by 4 across, so it catches the player
                // crossing that plane.
                rotateTrigger.AddComponent<BoxCollider>().size = new Vector3(0.1f, 4f, 4f);
                rotateTrigger.GetComponent<BoxCollider>().isTrigger = true;
                rotateTrigger.AddComponent<CoinRotateTrigger>();
                rotateTrigger.transform.SetParent(transform);
                rotateTrigger.transform.localPosition = new Vector3(-4f, 0f, 0f);
            }
            else
            {
                rotateTrigger.SetActive(true);
            }
        }

        /// <summary>
        /// 隐藏子物体碰撞体
        /// </summary>
        public void HideCollider()
        {
            ExtensionTool.FindChildByName(this.gameObject, "BoxCollider").SetActive(false);
            if (rotateTrigger != null)
                rotateTrigger.SetActive(false);
        }

        public override void GetItem()
        {
            // Coins are credited before base.GetItem runs, and the amount is looked up by
            // propertyId rather than fixed per coin type.
            int count = Singleton<CollectionPropModel>.Instance.GetCount(propertyId);
            GameInfo.Instance.AccountCheck.CurCoin += count;
            base.GetItem();
            if (coinPropType == CoinPropType.SmallCoin)
            {
                RoleController.Instance.rolePartical.PlayGetSilverParticle();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_GetCoin);
                PickupItemMgr.Instance.PickupItem_model(PickupItemMgr.ModelName.Silver, transform.position, new Vector3(1.2f, 2.2f, 3.9f), 1f);
            }
            else if (coinPropType == CoinPropType.MiddleCoin)
            {
                RoleController.Instance.rolePartical.PlayGetGoldParticle();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_GetGold);
                PickupItemMgr.Instance.PickupItem_model(PickupItemMgr.ModelName.Gold, transform.position, new Vector3(1.2f, 2.2f, 3.9f), 1f);
            }
            else if (coinPropType == CoinPropType.LargeCoin)
            {
                // Large coins use the same gold particle, sound and pickup model as middle coins.
                RoleController.Instance.rolePartical.PlayGetGoldParticle();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_GetGold);
                PickupItemMgr.Instance.PickupItem_model(PickupItemMgr.ModelName.Gold, transform.position, new Vector3(1.2f, 2.2f, 3.9f), 1f);
            }
        }

        //硬币道具的类型：银币、金币、大额金币
        public enum CoinPropType
        {
            SmallCoin,
            MiddleCoin,
            LargeCoin
        }
    }
}
