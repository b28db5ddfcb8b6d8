/*
 * Pans the attached object by dragging. In Update, a moving first touch shifts the object opposite
 * to the finger's delta, scaled by 0.7. A coroutine started in Start keeps the object under the
 * mouse pointer while the left button is held.
 */
using UnityEngine;
using System.Collections;

namespace SolbeTro
{
    public class CameraMove : MonoBehaviour
    {
        private float speed = 0.7f;
        void Awake()
        {
            
        }

        void Start()
        {
            StartCoroutine(OnMouseDowns());
            
        }

        void Update()
        {
            if (Input.touchCount > 0 )
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    Debug.LogError(1);
                    Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                    // Negated so the object follows the finger's drag; for example, a delta of
                    // (10, 0) pixels moves it -7 units on x.
                    transform.Translate(-touchDeltaPosition.x * speed, -touchDeltaPosition.y * speed, 0);
                }
            }
        }
        IEnumerator OnMouseDowns()
        {
            while (true)
            {
                while (!Input.GetMouseButton(0))
                {
                    yield return null;
                }
                // Measures the offset between the object and the pointer's world point, taken at
                // the object's own screen depth. This keeps the grab point fixed, so the object's
                // centre does not snap to the pointer.
                Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
                Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
                while (Input.GetMouseButton(0))
                {
                    Debug.LogError(2);
                    Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
                    Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
                    transform.position = curPosition;
                    yield return new WaitForFixedUpdate();
                }
            }
        }
    }
}
