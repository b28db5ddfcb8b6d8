/*
 * Greys out a UI subtree while enabled, in edit mode too. It gives every child Image the mat
 * material and turns every child Text grey, with its gradient and shadows switched off. OnDisable
 * undoes this: Images get material null, which means the default UI material, and Texts get their
 * colors back from dict.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 组件变灰
/// </summary>
[ExecuteInEditMode]
public class GrayControl : MonoBehaviour
{
    private void OnEnable()
    {
        Image[] imgs = gameObject.GetComponentsInChildren<Image>();
        int imgsLen = imgs.Length;
        if (imgsLen > 0)
        {
            for (int i = 0; i < imgsLen; i++)
            {
                // Every Image gets mat whatever material it had, and OnDisable sets null rather
                // than the earlier material.
                imgs[i].material = mat;
            }
        }
        Text[] texts = gameObject.GetComponentsInChildren<Text>();
        int textsLen = texts.Length;
        if (textsLen > 0)
        {
            for (int i = 0; i < textsLen; i++)
            {
                //渐变
                CustomGradient cg = texts[i].GetComponent<CustomGradient>();
                if (cg)
                {
                    cg.enabled = false;
                }
                //阴影
                Shadow[] shadows = texts[i].GetComponents<Shadow>();
                if (shadows != null && shadows.Length > 0)
                {
                    foreach (Shadow item in shadows)
                    {
                        item.enabled = false;
                    }
                }

                // The color is saved before it is overwritten, and only Text colors are saved.
                // OnDisable looks up each Text here; a Text not found keeps its current color.
                dict[texts[i]] = texts[i].color;
                texts[i].color = Color.gray;
            }
        }
    }

    private void OnDisable()
    {
        Image[] imgs = gameObject.GetComponentsInChildren<Image>();
        int imgsLen = imgs.Length;
        if (imgsLen > 0)
        {
            for (int i = 0; i < imgsLen; i++)
            {
                imgs[i].material = null;
            }
        }
        Text[] texts = gameObject.GetComponentsInChildren<Text>();
        int textsLen = texts.Length;
        if (textsLen > 0)
        {
            for (int i = 0; i < textsLen; i++)
            {
                //渐变
                CustomGradient cg = texts[i].GetComponent<CustomGradient>();
                if (cg)
                {
                    cg.enabled = true;
                }
                //阴影
                Shadow[] shadows = texts[i].GetComponents<Shadow>();
                if (shadows != null && shadows.Length > 0)
                {
                    foreach (Shadow item in shadows)
                    {
                        // Every Shadow and gradient is switched on, whatever its state before
                        // OnEnable.
                        item.enabled = true;
                    }
                }

                Color saved;
                if (dict.TryGetValue(texts[i], out saved))
                {
                    texts[i].color = saved;
                }
            }
        }
    }

    /// <summary>
    /// Material given to all child Images while the component is enabled.
    /// </summary>
    public Material mat;
    private Dictionary<Component, Color> dict = new Dictionary<Component, Color>();
}
