/*
 * Floating-monster path prop. On Init it sets its model to idle. On pickup it hides its own
 * "Model" child, shows the role's HangPathBalloon and starts the balloon's move animation through
 * HangPropAnim.
 */
using UnityEngine;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 飘浮怪物路径公共道具
    /// </summary>
    public class HangPathProp : PathProp
    {

        public override void Init()
        {
            base.Init();

            Animator anim = GetComponentInChildren<Animator>();
            
            if (anim != null)
            {
                anim.SetTrigger("IdleTrigger");
            }
        }

        public override void GetItem()
        {
            // PathProp.Reset shows the cached "Model" child again when the item is recycled.
            Transform modelTran = transform.FindChildByName("Model");
            modelTran.gameObject.SetActive(false);
            RoleController.Instance.HangPathBalloon.SetActive(true);
            RoleController.Instance.HangPathBalloon.GetComponent<HangPropAnim>().Move();
        }

    }
}
