/*
 * A Graphic that clears its mesh, so it draws nothing.
 */
using UnityEngine;
using UnityEngine.UI;
 
namespace  SolbeTro
{
    public class EmptyGraphic : Graphic
    {
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            return;
        }
    }
}
