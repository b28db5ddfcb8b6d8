/*
 * Stands in for the EasyFontTextMesh asset, a text mesh whose letters are drawn from a font atlas.
 * Here it only keeps the text it is given.
 */
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string Text { get; set; }
}
