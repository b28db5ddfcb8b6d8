/*
 * Turns a dragged grid into paged scrolling. A press records where the grid, scrollbar and clock
 * stood, and the release decides whether to move one page or settle on the current one. The chosen
 * target x is then animated by a coroutine along m_FadeCurve. childID holds the current page and
 * can also be set from outside by clicked ScrollItem children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollPage : MonoBehaviour {

    public int PageWidth;

    public RectTransform gridRect;

    public Scrollbar scrollBar;

    private float beginValue;

    private float endValue;

    public int count;

    private Vector3 beginX = Vector3.zero;

    private Vector3 endX = Vector3.zero;

    private float distance;

    private int[] bars;

    private int childID;

    private float size;

    private Dictionary<int, int> dicMove = new Dictionary<int, int>();

    public float m_AnimTime = 0.4f;

    public AnimationCurve m_FadeCurve;

    private float beginTime;

    private float endTime;

    // Use this for initialization
    void Start () {
        size = scrollBar.size;
        //计算滚动条数组
        bars = new int[count];
        for (int i = 0 ; i < count; i++)
        {
			// Targets step down by PageWidth from twice PageWidth. For PageWidth 400 and count 3
			// they are 800, 400 and 0, keyed by page index in dicMove.
			bars [i] = PageWidth * 2 - PageWidth * i;
            dicMove.Add(i, bars[i]);
        }
        
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
			Debug.LogError ("1");
            beginX = gridRect.transform.localPosition;
            beginValue = scrollBar.value;
            beginTime = Time.time;
        }
        if (Input.GetMouseButtonUp(0))
        {
			Debug.LogError ("2");
            endTime = Time.time;
            StopAllCoroutines();
            endX = gridRect.transform.localPosition;
            endValue = scrollBar.value;
            distance = Vector3.Distance(beginX, endX);
            // A fast release under 0.3 s or a drag of at least PageWidth / 3 (integer, so 400
            // gives 133) counts as a page turn, whatever its distance.
            if (distance >= PageWidth / 3 || endTime - beginTime < 0.3f)
            {
                // A rising scrollbar value moves forward a page, a falling one moves back a page;
                // an unchanged value leaves the page as it is.
                if (endValue - beginValue > 0)
                {
                    childID = Mathf.Min(childID + 1, count - 1);
                    if (dicMove.ContainsKey(childID))
                    {
                        int target;
                        dicMove.TryGetValue(childID, out target);
                        //设置移动的位置
						StartCoroutine(ProcessScroll(endX.x, target));
                    }
                }
                else if (endValue - beginValue < 0)
                {
                    childID = Mathf.Max(childID - 1, 0);
                    if (dicMove.ContainsKey(childID))
                    {
                        int target;
                        dicMove.TryGetValue(childID, out target);
                        StartCoroutine(ProcessScroll(endX.x, target));
                    }
                }
            }
            else {

                // For a short, slow drag the grid eases back to the current page's x if the
                // scrollbar moved either way. With no change, no animation starts.
                if (endValue - beginValue > 0)
                {
                    if (dicMove.ContainsKey(childID))
                    {
                        int target;
                        dicMove.TryGetValue(childID, out target);
                        StartCoroutine(ProcessScroll(endX.x, target));
                    }
                }
                else if (endValue - beginValue < 0)
                {
                    if (dicMove.ContainsKey(childID))
                    {
                        int target;
                        dicMove.TryGetValue(childID, out target);
                        StartCoroutine(ProcessScroll(endX.x, target));
                    }
                }
            }
            
        }
        

	}

    public void ReciveID(int id)
    {
        childID = id;
    }

    private IEnumerator ProcessScroll(float beginPosX, float endPoxX)
    {
		Debug.LogError ("ppp");
        float starttime = Time.time;
        float ratio = 0f;
        float curvevalue = 0f;

        while ((Time.time - starttime) < m_AnimTime)
        {
            ratio = (Time.time - starttime) / m_AnimTime;
            curvevalue = m_FadeCurve.Evaluate(ratio);
            Vector3 tempVector = gridRect.localPosition;
            // x goes from beginPosX toward endPoxX as the curve rises: curve 0.25 between 0 and
            // 400 gives 100. Only x is touched while animating.
            tempVector.x = endPoxX + (1f - curvevalue) * (beginPosX - endPoxX);
            gridRect.localPosition = tempVector;
            yield return null;
        }
        // Forces the exact target when time runs out and resets y and z to 0.
        gridRect.localPosition = new Vector3(endPoxX, 0f, 0f);
    }
}
