/*
 * Applies order as draw order. In UI mode it uses a Canvas on this object, added when missing,
 * whose overrideSorting lets its sortingOrder count apart from the parent canvas; otherwise it
 * writes order to every Renderer below. It runs only in Start and setOrder, so editing order alone
 * applies nothing until one of them runs.
 */
using UnityEngine;

/// <summary>
/// sprite and mesh only
/// </summary>
[ExecuteInEditMode]
public class UIDepth : MonoBehaviour {
    public int order = 0;
	public bool isUI = true;

	void Start () {
            updateDepth();
        
	}
	

	void updateDepth()
	{
        if (isUI)
        {
            
            Canvas canvas = this.GetComponent<Canvas>();
            if (canvas ==null)
            {
                canvas = this.gameObject.AddComponent<Canvas>();
            }
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
            


        }
        else
        {
            Renderer[] arr = this.GetComponentsInChildren<Renderer>();
            foreach (Renderer item in arr)
            {
                item.sortingOrder = order;
            }
        }
        
    }
    public void setOrder(int curOrder)
    {
        order = curOrder;
        updateDepth();
    }
	
}
