/*
 * Sets its own GameObject active in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeiBaoYue : MonoBehaviour
{

    void Awake()
    {
        gameObject.SetActive(true);
    }
}
