/*
 * Base of the pickups. Touching one collects it: GetItem takes it out of play, and each subclass
 * adds its effect after calling it. UseAbsorbAnim is the magnet's pull: the pickup waits delay
 * seconds, flies to the target (the role or its magnet) over absorbTime while the target moves on,
 * and is then collected. While it flies isUseAbsorbing makes the role ignore
 * touching it, and the flight halts while the game is paused.
 */
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    public class PropsBase : ItemBase
    {
        private float absorbTime = 0.25f;

        public override void GetItem()
        {
            base.GetItem();
            Reset();
        }

        public void UseAbsorbAnim(Transform target, float delay)
        {
            if (isUseAbsorbing || !gameObject.activeInHierarchy)
            {
                return;
            }
            isUseAbsorbing = true;
            StartCoroutine(AbsorbIE(target, delay));
        }

        IEnumerator AbsorbIE(Transform target, float delay)
        {
            float curTime = 0;
            while (curTime < delay)
            {
                yield return null;
                if (!MonoSingletonBase<GameInfo>.Instance.IsPause)
                {
                    curTime += Time.deltaTime;
                }
            }

            // The offset from the target shrinks to zero, so the pickup keeps up with a running
            // role.
            Vector3 startOffset = transform.position - target.position;
            curTime = 0;
            while (curTime < absorbTime)
            {
                yield return null;
                if (!MonoSingletonBase<GameInfo>.Instance.IsPause)
                {
                    curTime += Time.deltaTime;
                    transform.position = target.position + Vector3.Lerp(startOffset, Vector3.zero, curTime / absorbTime);
                }
            }
            isUseAbsorbing = false;
            GetItem();
        }
    }
}
