/*
 * Deactivates its own GameObject as soon as it wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisappearBaoXiang : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }
}
