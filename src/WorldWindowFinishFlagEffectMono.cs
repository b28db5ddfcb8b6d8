/*
 * Each time the object is enabled, its scale is reset to one and an endless squash loop plays. It
 * stretches to 1.2 by 1.5 over about 0.167 s, wobbles through two scales, settles, then holds
 * about 0.467 s, so one cycle lasts about 0.833 s. The sequence is tagged with tweenId.
 */
using DG.Tweening;
using UnityEngine;

public class WorldWindowFinishFlagEffectMono : MonoBehaviour {

    private string tweenId = "WorldWindowFinishFlagEffectMono";

    private Sequence seq;

    void OnEnable()
    {
        seq = DOTween.Sequence();
        transform.localScale = Vector3.one;
        seq.Append(transform.DOScale(new Vector3(1.2f, 1.5f, 1), 0.3f/1.8f).SetEase(Ease.Linear));
        seq.Append(transform.DOScale(new Vector3(1.22f, 1.16f, 1), 0.05f).SetEase(Ease.Linear));
        seq.Append(transform.DOScale(new Vector3(1.2f, 0.8f, 1), 0.05f).SetEase(Ease.Linear));
        seq.Append(transform.DOScale(new Vector3(1f, 1f, 1), 0.1f).SetEase(Ease.Linear));
        seq.Append(transform.DOScale(new Vector3(1f, 1f, 1), 0.46666667f).SetEase(Ease.Linear));

        seq.SetLoops(-1);

        seq.SetId(tweenId);
    }

    void OnDisable()
    {
        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }
    }
}
