/*
 * Runs one timed effect on the object it is added to, for the buffs of the run (pegtop kill,
 * lightning, the god form, the backing charge, full power, role change, no-damage time, the HP
 * cooldown) and the partner's flight. StartUtilCoroutine waits delay seconds, calls onStart, then
 * onUpdate on every physics step for duration seconds, then onEnd; any of them may be null. Time
 * stands still while the game is paused unless ignorePause is set (the partner's skill plays with
 * the game paused). Starting again replaces the run in progress; with endRunning its onEnd is
 * called first, so an effect that adds something on start takes it back before it is added anew.
 * StopUtilCoroutine ends the run without calling onEnd.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    public class IEnumeratorUtil : MonoBehaviour
    {
        private IEnumerator curRoutine;
        private Action curOnEnd;

        public void StartUtilCoroutine(float duration, float delay, Action onStart, Action onUpdate, Action onEnd, bool endRunning = false, bool ignorePause = false)
        {
            Action runningOnEnd = curOnEnd;
            bool running = curRoutine != null;
            StopUtilCoroutine();
            if (running && endRunning && runningOnEnd != null)
            {
                runningOnEnd();
            }
            curOnEnd = onEnd;
            curRoutine = UtilIE(duration, delay, onStart, onUpdate, onEnd, ignorePause);
            StartCoroutine(curRoutine);
        }

        public void StopUtilCoroutine()
        {
            if (curRoutine != null)
            {
                StopCoroutine(curRoutine);
            }
            curRoutine = null;
            curOnEnd = null;
        }

        IEnumerator UtilIE(float duration, float delay, Action onStart, Action onUpdate, Action onEnd, bool ignorePause)
        {
            float curTime = 0;
            while (curTime < delay)
            {
                yield return new WaitForFixedUpdate();
                if (ignorePause || !MonoSingletonBase<GameInfo>.Instance.IsPause)
                {
                    curTime += Time.fixedDeltaTime;
                }
            }
            if (onStart != null)
            {
                onStart();
            }

            curTime = 0;
            while (curTime < duration)
            {
                yield return new WaitForFixedUpdate();
                if (ignorePause || !MonoSingletonBase<GameInfo>.Instance.IsPause)
                {
                    curTime += Time.fixedDeltaTime;
                    if (onUpdate != null)
                    {
                        onUpdate();
                    }
                }
            }

            curRoutine = null;
            curOnEnd = null;
            if (onEnd != null)
            {
                onEnd();
            }
        }
    }
}
