/*
 * Copies OrderLayer into the sortingOrder of the Renderer on the same object on Awake, and again
 * each time the serialized Apply flag is set. Because it also runs in edit mode, ticking Apply in
 * the Inspector pushes a changed OrderLayer without entering play mode.
 */
using UnityEngine;
using UnityEngine.Rendering;
namespace SolbeTro
{
    [ExecuteInEditMode]
    public class LayerCtrl : MonoBehaviour
    {
        /// <summary>
        /// toplayer.
        /// </summary>
        public int OrderLayer = 0;

        /// <summary>
        /// The render on this gameObject..
        /// </summary>
        private Renderer render;

        /// <summary>
        /// Acts as a one-shot button: Update clears it straight after applying the order.
        /// </summary>
        [SerializeField]
        private bool Apply = false;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            render = GetComponent<Renderer>();
            if (render != null)
            {
                ResetLayer();
            }
        }
        private void ResetLayer()
        {
            render.sortingOrder = OrderLayer;
        }
        private void Update()
        {
            if (Apply)
            {
                Apply = false;

                if (render != null)
                {
                    ResetLayer();
                }
            }
        }
    }
}
