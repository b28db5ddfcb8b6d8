/*
 * Draws the object's BoxCollider as a wireframe gizmo in the chosen color.
 */
using UnityEngine;

namespace SolbeTro
{
    [ExecuteInEditMode]
    public class DrawBoxColliderLine : MonoBehaviour
    {
        public Color color = Color.green;

        void OnDrawGizmos()
        {
            Gizmos.color = color;

            BoxCollider boxCollider = transform.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                // Using the object's matrix shows the collider's local center and size with the
                // object's position, rotation and scale.
                Gizmos.matrix = transform.localToWorldMatrix;
                Gizmos.DrawWireCube(boxCollider.center, boxCollider.size);
            }
        }
    }
}
