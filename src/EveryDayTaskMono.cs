/*
 * On enable, calls OnShow on ContextMgr's daily-task context, and skips the call while that
 * context is still null.
 */
using SolbeTro;
using UnityEngine;
using UnityEngine.UI;

public class EveryDayTaskMono : MonoBehaviour
{
    private void OnEnable()
    {
        if (MonoSingletonBase<ContextMgr>.Instance.EveryDayTask != null)
        {
            MonoSingletonBase<ContextMgr>.Instance.EveryDayTask.OnShow();
        }
    }
}
