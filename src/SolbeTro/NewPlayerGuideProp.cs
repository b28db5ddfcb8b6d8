/*
 * Tutorial trigger. On pickup it calls RunGuideController's attack guide, jump guide or guide end,
 * depending on Type. It does not call base.GetItem, so only the guide step runs.
 */
using UnityEngine;

namespace SolbeTro
{
    public class NewPlayerGuideProp : PropsBase
    {
        public enum GuideType
        {
            Attack,
            Jump,
            GuideEnd
        }

        public GuideType Type;

        public override void GetItem()
        {
            if (Type == GuideType.Attack)
            {
                //新手引导 -- 攻击
                MonoSingletonBase<RunGuideController>.Instance.AttackGuide();
            }
            else if (Type == GuideType.Jump)
            {
                //新手引导 -- 跳跃
                MonoSingletonBase<RunGuideController>.Instance.JumpGuide();
            }
            else if (Type == GuideType.GuideEnd)
            {
                MonoSingletonBase<RunGuideController>.Instance.GuideEnd();
            }
        }
    }
}
