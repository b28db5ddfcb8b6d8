/*
 * Stands in for EasyTouch (HedgehogTeam.EasyTouch): the static gesture events the game subscribes
 * and the Gesture they carry. No touch screen exists here, so the player raises the gestures.
 * RaiseSimpleTap(picked) is a tap on an object (a typed `tap NAME`). RaiseSwipe(delta) is a swipe
 * across the screen: SwipeStart, Swipe, SwipeEnd. RaiseDrag(picked, delta) is a finger dragging
 * an object.
 */
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other, All }

    public class BaseFinger
    {
        public int fingerIndex;
        public Vector2 position;
        public Vector2 deltaPosition;
        public GameObject pickedObject;
    }

    public class Gesture : BaseFinger
    {
        public SwipeDirection swipe;
        public float swipeLength;
        public Vector2 swipeVector;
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
            Gesture g = new Gesture { deltaPosition = delta, swipeVector = delta, swipeLength = Length(delta), swipe = Direction(delta) };
            if (On_SwipeStart != null) On_SwipeStart(g);
            if (On_Swipe != null) On_Swipe(g);
            if (On_SwipeEnd != null) On_SwipeEnd(g);
        }

        public static void RaiseDrag(GameObject pickedObject, Vector2 delta)
        {
            Gesture g = new Gesture { pickedObject = pickedObject, deltaPosition = delta, swipeVector = delta, swipeLength = Length(delta), swipe = Direction(delta) };
            if (On_Drag != null) On_Drag(g);
        }

        private static float Length(Vector2 d)
        {
            return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y);
        }

        private static SwipeDirection Direction(Vector2 d)
        {
            if (d.x == 0f && d.y == 0f)
            {
                return SwipeDirection.None;
            }
            if (System.Math.Abs(d.x) >= System.Math.Abs(d.y))
            {
                return d.x > 0f ? SwipeDirection.Right : SwipeDirection.Left;
            }
            return d.y > 0f ? SwipeDirection.Up : SwipeDirection.Down;
        }
    }
}
