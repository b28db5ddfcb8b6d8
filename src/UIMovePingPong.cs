/*
 * Loops the object down by distance and back up every time seconds. The blendable move adds to
 * other moves.
 */
using DG.Tweening;
using UnityEngine;

public class UIMovePingPong : MonoBehaviour {

    public float distance = 10;
	public float time = 1;
	// Use this for initialization
	void Start () {
        transform.DOBlendableMoveBy(new Vector3(0, -distance, 0), time).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
}
