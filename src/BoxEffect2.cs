/*
 * Holds the icon Image and the label for one awarded item.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxEffect2 : MonoBehaviour
{
    public Image target;
    public Text Desc;
}
