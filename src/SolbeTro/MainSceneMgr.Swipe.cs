/*
 * The swipe half of MainSceneMgr: a swipe or drag across the main scene pans the camera
 * sideways between the buildings. It moves CurPos.x within xMin..xMax against the finger's
 * movement, and FixedUpdate eases the camera there.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace SolbeTro
{
    public partial class MainSceneMgr
    {
        private float SwipeSpeed = 0.01f; //每像素移动的距离

        private void On_Swipe(Gesture gesture)
        {
            if (CurPos == Vector3.zero)
            {
                CurPos = CameraTran.position;
            }
            CurPos.x -= gesture.deltaPosition.x * SwipeSpeed;
        }
    }
}
