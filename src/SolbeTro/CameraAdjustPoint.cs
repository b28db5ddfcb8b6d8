/*
 * One step of a camera adjustment, a child of a CameraAdjustUtil item: the camera offset moves to
 * Delta over ChangeTime seconds and stays there for KeepTime seconds before the next step.
 */
using UnityEngine;

namespace SolbeTro
{
    public class CameraAdjustPoint : MonoBehaviour
    {
        public Vector3 Delta;
        public float ChangeTime;
        public float KeepTime;
    }
}
