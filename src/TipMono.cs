/*
 * Shows a text tip that rises from y -150 to 150 over 0.8 s and then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipMono : MonoBehaviour 
{
    public Text text;

    private float duration = 0.8f;

	public void Show(string content) 
    {
        // The tween is tagged with SetTarget on the rect transform, so this kill cancels a running
        // tip before a new one restarts it.
        DOTween.Kill(text.rectTransform);
        text.text = content;
        text.gameObject.SetActive(true);
        text.rectTransform.anchoredPosition = new Vector2(text.rectTransform.anchoredPosition.x, -150);

        DOTween.To(() => { return text.rectTransform.anchoredPosition; }, x => text.rectTransform.anchoredPosition = x, new Vector2(text.rectTransform.anchoredPosition.x, 150), duration).SetEase(Ease.InOutCubic).SetTarget(text.rectTransform)
        .OnComplete(() => {
            text.gameObject.SetActive(false);
        });
	}
}
