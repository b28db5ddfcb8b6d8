/*
 * When this item's collider is clicked, passes its id to the parent ScrollPage as the current
 * page.
 */
using UnityEngine;

/// <summary>
/// scroll item.
/// </summary>
public class ScrollItem : MonoBehaviour {

    private ScrollPage scrollPanel;
    public int id;

    void Start()
    {
        scrollPanel = transform.GetComponentInParent<ScrollPage>();
    }

    private void OnMouseDown()
    {
        scrollPanel.ReciveID(id);
    }
}
