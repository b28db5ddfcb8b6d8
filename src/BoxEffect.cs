/*
 * Holds the Image that EffectMgr fills with the box sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxEffect : MonoBehaviour
{
    public Image target;
}
