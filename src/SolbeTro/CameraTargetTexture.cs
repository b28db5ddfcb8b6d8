/*
 * Each time this object is enabled, RenCamera renders into a new RenderTexture with 24-bit depth
 * and 2x antialiasing, shown by this object's RawImage; disabling detaches the camera's target.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class CameraTargetTexture : MonoBehaviour
    {

        public Camera RenCamera;

        private RenderTexture renderTexture;
        private RawImage rawImage;

        void Awake()
        {
        }

        void OnEnable()
        {
            SetRenTexture();
        }

        public void SetRenTexture()
        {
            rawImage = GetComponent<RawImage>();
            // Size comes from sizeDelta cast to int, which matches the rect's size only when its
            // anchors meet.
            if (renderTexture != null)
            {
                Destroy(renderTexture);
            }
            renderTexture = new RenderTexture((int)rawImage.rectTransform.sizeDelta.x, (int)rawImage.rectTransform.sizeDelta.y, 24);
            renderTexture.antiAliasing = 2;
            RenCamera.targetTexture = renderTexture;
            rawImage.texture = renderTexture;
            rawImage.enabled = true;
        }

        public void OnDisable()
        {
            RenCamera.targetTexture = null;
        }
    }
}
