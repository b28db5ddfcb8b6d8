/*
 * Fades a whole UI subtree as one by scaling the alpha of every child Image, Text, CustomGradient
 * and Shadow by the alpha field, in edit mode as well as play mode. OnEnable records each
 * component's own alpha in dict. Update multiplies those saved values by alpha every frame, and
 * OnDisable writes the saved values back. Because Update looks up every child in dict, the set of
 * children must not change while the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Editor mode下面 物体可透明,内部的简单实现
/// </summary>
[ExecuteInEditMode]
public class AlphaControl : MonoBehaviour
{
    /// <summary>
    /// Multiplier applied to each child's recorded alpha: 1 leaves the panel as recorded, and 0.5
    /// halves every alpha.
    /// </summary>
    public float alpha = 1f;

    private void OnEnable()
    {
        Image[] imgs = gameObject.GetComponentsInChildren<Image>();
        int imgsLen = imgs.Length;
        if (imgsLen > 0)
        {
            for (int i = 0; i < imgsLen; i++)
            {
                // Images are faded through the CanvasRenderer alpha rather than the Image color,
                // so the Image's own color alpha is never changed.
                dict[imgs[i]] = imgs[i].canvasRenderer.GetAlpha();
            }
        }
        Text[] texts = gameObject.GetComponentsInChildren<Text>();
        int textsLen = texts.Length;
        if (textsLen > 0)
        {
            for (int i = 0; i < textsLen; i++)
            {
                dict[texts[i]] = texts[i].color.a;
                //渐变
                CustomGradient cg = texts[i].GetComponent<CustomGradient>();
                if (cg)
                {
                    // Only the top color's alpha is saved, as a 0–255 value read from its byte
                    // channel, and later it is written to both gradient ends.
                    dict[cg] = cg.topColor.a;
                }
                //阴影
                Shadow[] shadows = texts[i].GetComponents<Shadow>();
                if (shadows != null && shadows.Length > 0)
                {
                    foreach (Shadow item in shadows)
                    {
                        dict[item] = item.effectColor.a;
                    }
                }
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
                imgs[i].canvasRenderer.SetAlpha(dict[imgs[i]]);
            }
        }
        Text[] texts = gameObject.GetComponentsInChildren<Text>();
        int textsLen = texts.Length;
        if (textsLen > 0)
        {
            for (int i = 0; i < textsLen; i++)
            {
                texts[i].color = new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, dict[texts[i]]);
                //渐变
                CustomGradient cg = texts[i].GetComponent<CustomGradient>();
                if (cg)
                {
                    // The byte cast turns the saved 0–255 float back into a channel value.
                    cg.topColor = new Color32(cg.topColor.r, cg.topColor.g, cg.topColor.b, (byte)dict[cg]);
                    cg.bottomColor = new Color32(cg.bottomColor.r, cg.bottomColor.g, cg.bottomColor.b, (byte)dict[cg]);
                }
                //阴影
                Shadow[] shadows = texts[i].GetComponents<Shadow>();
                if (shadows != null && shadows.Length > 0)
                {
                    foreach (Shadow item in shadows)
                    {
                        item.effectColor = new Color(item.effectColor.r, item.effectColor.g, item.effectColor.b, dict[item]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Baseline alpha per component, keyed by the component itself: 0–1 for Image, Text and Shadow,
    /// and 0–255 for CustomGradient.
    /// </summary>
    private Dictionary<Component, float> dict = new Dictionary<Component, float>();

    private void Update()
    {
        Image[] imgs = gameObject.GetComponentsInChildren<Image>();
        int imgsLen = imgs.Length;
        if (imgsLen > 0)
        {
            for (int i = 0; i < imgsLen; i++)
            {
                // Scaling always starts from the recorded baseline, not the current value, so
                // frames don't compound: an Image saved at 0.8 with alpha 0.5 renders at 0.4 on
                // every frame.
                imgs[i].canvasRenderer.SetAlpha(dict[imgs[i]] * alpha);
            }
        }
        Text[] texts = gameObject.GetComponentsInChildren<Text>();
        int textsLen = texts.Length;
        if (textsLen > 0)
        {
            for (int i = 0; i < textsLen; i++)
            {
                texts[i].color = new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, dict[texts[i]] * alpha);
                //渐变
                CustomGradient cg = texts[i].GetComponent<CustomGradient>();
                if (cg)
                {
                    // Example: a saved gradient alpha of 200 with alpha 0.5 gives (byte)100 for
                    // both ends, and the cast drops any fraction.
                    cg.topColor = new Color32(cg.topColor.r, cg.topColor.g, cg.topColor.b, (byte)(dict[cg] * alpha));
                    cg.bottomColor = new Color32(cg.bottomColor.r, cg.bottomColor.g, cg.bottomColor.b, (byte)(dict[cg] * alpha));
                }
                //阴影
                Shadow[] shadows = texts[i].GetComponents<Shadow>();
                if (shadows != null && shadows.Length > 0)
                {
                    foreach (Shadow item in shadows)
                    {
                        item.effectColor = new Color(item.effectColor.r, item.effectColor.g, item.effectColor.b, dict[item] * alpha);
                    }
                }
            }
        }
    }
}
