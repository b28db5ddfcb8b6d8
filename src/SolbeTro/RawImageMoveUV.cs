/*
 * Scrolls a RawImage's texture back and forth along a diagonal by rewriting its uvRect each frame,
 * tiling it WidthCount times across and WidthCount times rate down.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro {
    public class RawImageMoveUV : MonoBehaviour
    {
        private RawImage rawImage;

        public float Speed = 1;
        public float WidthCount = 16;
        private float HighCount = 1;
        public float rate = 9.0f / 16.0f;

        private float BigRate = 1.0f;
        void Awake()
        {
            rawImage = transform.GetComponent<RawImage>();
            // Computed once, so later changes to WidthCount or rate leave the vertical tiling
            // unchanged.
            HighCount = WidthCount * rate;
        }

        // Update is called once per frame
        void Update()
        {

            // With WidthCount 16 and Speed 1, the offset rises from 0 to 16 over 16 seconds and
            // then falls back.
            float move = Mathf.PingPong(Time.time, WidthCount) * Speed;
            rawImage.uvRect = new Rect(-move, move, WidthCount * BigRate, HighCount * BigRate);
        }
    }
   
}
