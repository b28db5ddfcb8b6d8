/*
 * The swipe half of MainSceneMgr: a swipe or drag across the main scene pans the camera
 * sideways between the buildings. It moves CurPos.x within xMin..xMax against the finger's
 * movement, and FixedUpdate eases the camera there. While a building's page is open
 * (TargetTran set) the camera stays where it flew.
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
            if (TargetTran)
            {
                return;
            }
            if (CurPos == Vector3.zero)
            {
                CurPos = CameraTran.position;
            }
            CurPos.x = Mathf.Clamp(CurPos.x - gesture.deltaPosition.x * SwipeSpeed, xMin, xMax);
        }
    }
}
