/*
 * Makes an element rise 5 units and fade all its child graphics over 2 seconds, restarting
 * endlessly while enabled.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;


public class UpDownMono : MonoBehaviour {
    void OnEnable()
    {
        transform.DOLocalMoveY(5,2).SetEase(Ease.InExpo).SetLoops(-1, LoopType.Restart);
        foreach (var childgraphoic in transform.GetComponentsInChildren<MaskableGraphic>())
        {
            childgraphoic.DOFade(0,2).SetEase(Ease.InExpo).SetLoops(-1, LoopType.Restart);
        }
    }

    void OnDisable()
    {
        transform.DOKill(false);
        foreach (var childgraphoic in transform.GetComponentsInChildren<MaskableGraphic>(true))
        {
            childgraphoic.DORewind();
            childgraphoic.DOKill(false);
        }
    }
}
