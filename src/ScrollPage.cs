/*
 * Snaps a horizontally dragged grid to fixed page positions. Start builds a table from page index
 * to target x. Update compares mouse press and release to decide between turning the page and
 * snapping back. ProcessScroll then eases the grid to the chosen x over m_AnimTime. The current
 * page index is shared state: drags move it by one, and ScrollItem clicks overwrite it through
 * ReciveID.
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
			// Page 0 gets the largest x and each later page sits one PageWidth further left. With
			// PageWidth 600 and count 5 the targets are 1200, 600, 0, -600 and -1200, so page 2
			// rests at x 0.
			bars [i] = PageWidth * 2 - PageWidth * i;
            dicMove.Add(i, bars[i]);
        }
        
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
			Debug.LogError ("1");
            // At the start of a drag, the grid position, scrollbar value and time are kept so the
            // release can be compared against them.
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
            // A page turn needs a drag of at least a third of a page, using integer division (600
            // gives 200), or a release within 0.3 s of the press. Otherwise the grid returns to
            // the current page.
            if (distance >= PageWidth / 3 || endTime - beginTime < 0.3f)
            {
                // Direction comes from the scrollbar value, not the position. A value that fell
                // steps back one page; no change at all leaves the page as it is.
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
            // Blends from start to target along the curve: at curve 0 x equals beginPosX, at 1 it
            // equals endPoxX. From 450 to 600 with curve 0.5, x is 525.
            tempVector.x = endPoxX + (1f - curvevalue) * (beginPosX - endPoxX);
            gridRect.localPosition = tempVector;
            yield return null;
        }
        // Lands exactly on the target once the time is up, also setting y and z to 0.
        gridRect.localPosition = new Vector3(endPoxX, 0f, 0f);
    }
}
