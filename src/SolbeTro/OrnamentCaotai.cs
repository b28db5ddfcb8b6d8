/*
 * Decoration that uses legacy Animation: Init plays reset and enables the trigger object, and
 * GetItem plays tan and disables the trigger object until the next Init.
 */
using UnityEngine;

namespace SolbeTro
{
    public class OrnamentCaotai : ItemBase
    {
        public Animation CaotaiAni;
        public Transform AniTriggerCol;//触发碰撞触发动画

        public override void Init()
        {
            base.Init();
            if (CaotaiAni == null)
            {
                // Falls back to the first Animation found in the children when none is assigned.
                CaotaiAni = GetComponentInChildren<Animation>();
            }
            CaotaiAni.Play("reset");
            AniTriggerCol.gameObject.SetActive(true); ;
        }

        public override void GetItem()
        {
            base.GetItem();
            CaotaiAni.Play("tan");
            AniTriggerCol.gameObject.SetActive(false); ;
        }
    }
}
