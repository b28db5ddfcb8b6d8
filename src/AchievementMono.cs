/*
 * When the attached object is enabled, asks the registered achievement context, if one exists, to
 * rebuild its list.
 */
using SolbeTro;
using UnityEngine;

public class AchievementMono:MonoBehaviour
{
    void OnEnable()
    {
        if (MonoSingletonBase<ContextMgr>.Instance.Achievement != null)
        {
            MonoSingletonBase<ContextMgr>.Instance.Achievement.OnShow();
        }
    }
}
