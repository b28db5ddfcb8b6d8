/*
 * Holds inspector references for one award entry: its root transform, icon, text and piece object.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SolbeTro
{
    public class AwardItemMono : MonoBehaviour
    {
        public Transform item;
        public Image icon;
        public Text desc;
        public GameObject piece;

    }
}
