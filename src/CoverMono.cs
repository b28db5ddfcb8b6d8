/*
 * Hides a cover object after a delay or on click, then runs a one-shot callback. Both paths skip
 * the deactivation when PayControl reports a direct entry into the run scene, but they still fire
 * the callback.
 */
using System;
using System.Collections;
using SolbeTro;
using UnityEngine;

public class CoverMono : MonoBehaviour
{
    public Action afterHide;

    public void Hide(float second)
    {
        StartCoroutine(HideCover(second));
    }

    private IEnumerator HideCover(float second)
    {
        yield return new WaitForSeconds(second);
        // If the object was already hidden by a click before the wait ended, the timer does
        // nothing.
        if (gameObject.activeInHierarchy)
        {
            if (!Singleton<PayControl>.Instance.IsDirectIntoRunScene())
            {
                gameObject.SetActive(false);
            }
            DoAfterHide();
        }
    }

    public void OnClick()
    {
        if (!Singleton<PayControl>.Instance.IsDirectIntoRunScene())
        {
            gameObject.SetActive(false);
        }
        DoAfterHide();
    }

    private void DoAfterHide()
    {
        if (afterHide != null)
        {
            afterHide();
            // Clearing the callback after calling it means a click and the timer together can
            // invoke it at most once.
            afterHide = null;
        }
    }
}
