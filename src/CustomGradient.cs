/*
 * Colors a UI element's vertices with a vertical gradient. The lowest vertex gets bottomColor and
 * the highest gets topColor, with linear blending between them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient")]
public class CustomGradient : BaseMeshEffect
{
    [SerializeField]
    public Color32 topColor = Color.white;
    [SerializeField]
    public Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        int count = vh.currentVertCount;
        if (count == 0)
        {
            return;
        }
        List<UIVertex> vertexList = new List<UIVertex>();
        for (int i = 0; i < count; i++)
        {
            UIVertex vertex = new UIVertex();
            vh.PopulateUIVertex(ref vertex, i);
            vertexList.Add(vertex);
        }
        // Despite the names, bottomY ends up as the largest y and topY as the smallest.
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;
        for (int i = 1; i < count; i++)
        {
            float y = vertexList[i].position.y;
            if (y > bottomY)
            {
                bottomY = y;
            }
            else if (y < topY)
            {
                topY = y;
            }
        }

        float uiElementHeight = bottomY - topY;
        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = vertexList[i];
            // The fraction runs from 0 at the lowest vertex to 1 at the highest. For a height of
            // 100, a vertex 25 above the lowest gets a quarter of the way from bottomColor to
            // topColor.
            Color32 setColor = UnityEngine.Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - topY) / uiElementHeight);
            uiVertex.color = setColor;
            vh.SetUIVertex(uiVertex, i);
        }
    }  
}
