/*
 * Decoration that blooms once when collected. GetItem sets the isTrigger Animator trigger and
 * disables the trigger collider object, and Init turns that object back on.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class OrnamentFlower : ItemBase
    {
        public Transform AniTriggerCol;//触发碰撞触发动画
        private Animator anim;//声明动画

        public override void Init()
        {
            base.Init();

            Transform ModelTrs = transform.FindChildByName("Model");
            if (ModelTrs != null)
            {
                // Moves a controller found on Model onto its first child's Animator and destroys
                // the Model one, so only the child animates.
                anim = ModelTrs.GetChild(0).GetComponent<Animator>();
                Animator modelAnim;
                if ((modelAnim = ModelTrs.GetComponent<Animator>()) != null)
                {
                    anim.runtimeAnimatorController = modelAnim.runtimeAnimatorController;
                    Destroy(modelAnim);
                }
            }
            AniTriggerCol.gameObject.SetActive(true); ;
        }

        public override void GetItem()
        {
            base.GetItem();
            Bloom();
            AniTriggerCol.gameObject.SetActive(false); ;
        }

        public void Bloom()
        {
            // Without a Model child, anim stays null and the bloom is skipped.
            if (anim != null)
            {
                anim.SetTrigger("isTrigger");
            }
        }

        private void ResetTriggers()
        {
            if (anim != null)
            {
                // Clears both the reset and isTrigger triggers; both steps are skipped while anim
                // is null.
                anim.ResetTrigger("reset");
                anim.ResetTrigger("isTrigger");
            }
        }
    }
}
