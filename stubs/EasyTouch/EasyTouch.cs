/*
 * Stands in for EasyTouch (HedgehogTeam.EasyTouch): the static gesture events the game subscribes
 * and the Gesture they carry. No touch screen exists here, so the player raises the gestures.
 * RaiseSimpleTap(picked) is a tap on an object (a typed `tap NAME`). RaiseSwipe(delta) is a swipe
 * across the screen (a typed `swipe DX`): SwipeStart, Swipe and SwipeEnd, carrying the finger's
 * movement in deltaPosition.
 */
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        public Vector2 deltaPosition;
        public GameObject pickedObject;
    }

    public class Gesture : BaseFinger
    {
    }

    public static class EasyTouch
    {
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);
        public delegate void DragHandler(Gesture gesture);

        public static event SimpleTapHandler On_SimpleTap;
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;
        public static event DragHandler On_Drag;

        public static void RaiseSimpleTap(GameObject pickedObject)
        {
            if (On_SimpleTap != null) On_SimpleTap(new Gesture { pickedObject = pickedObject });
        }

        public static void RaiseSwipe(Vector2 delta)
        {
            Gesture g = new Gesture { deltaPosition = delta };
            if (On_SwipeStart != null) On_SwipeStart(g);
            if (On_Swipe != null) On_Swipe(g);
            if (On_SwipeEnd != null) On_SwipeEnd(g);
        }
    }
}
