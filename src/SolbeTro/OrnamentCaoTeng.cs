/*
 * Decoration that plays a spread animation when collected. Init finds the Animator on Model's
 * first child. Any controller on Model itself is moved onto that Animator and the Model one is
 * destroyed. Init then clears SpreadTrigger and re-enables the collider object. GetItem fires
 * SpreadTrigger and disables that collider, so the spread plays once per Init.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class OrnamentCaoTeng : ItemBase
    {
        public Transform AniTriggerCol;//触发碰撞触发动画
        private Animator anim;//声明动画

        public override void Init()
        {
            base.Init();
            Transform ModelTrs = transform.FindChildByName("Model");
            if (ModelTrs != null)
            {
                anim = ModelTrs.GetChild(0).GetComponent<Animator>();
                Animator modelAnim;
                if ((modelAnim = ModelTrs.GetComponent<Animator>()) != null)
                {
                    anim.runtimeAnimatorController = modelAnim.runtimeAnimatorController;
                    Destroy(modelAnim);
                }
            }
            anim.ResetTrigger("SpreadTrigger");
            AniTriggerCol.gameObject.SetActive(true); ;
        }

        public override void GetItem()
        {
            base.GetItem();
            Spread();
            AniTriggerCol.gameObject.SetActive(false);
        }

        public void Spread()
        {
            anim.SetTrigger("SpreadTrigger");
        }
    }
}
