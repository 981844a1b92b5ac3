// Stand-in for the EasyTouch plug-in (HedgehogTeam.EasyTouch): gestures recognised from UnityEngine.Input touches each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>
    /// Only these four fields exist, and each event fills at most the ones it names; the plug-in's
    /// gestures also carry positions and finger data.
    /// </summary>
    public class Gesture
    {
        public Vector2 deltaPosition;
        public Vector2 swipeVector;
        public float deltaPinch;
        public float twistAngle;
    }

    // One finger: TouchUp per lifted finger, SwipeStart/Swipe/SwipeEnd while exactly one finger is down.
    // Two fingers: TouchStart2Fingers, then per frame: both fingers moving the same way -> SwipeStart2Fingers/Swipe2Fingers
    // (deltaPosition = move of the midpoint); otherwise Pinch (deltaPinch = change of distance in px, > 0 when spreading)
    // and Twist (twistAngle = change of angle in degrees, > 0 counter-clockwise on screen); TouchUp2Fingers when one lifts.
    public class EasyTouch
    {
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);
        public delegate void TouchStart2FingersHandler(Gesture gesture);
        public delegate void TouchUp2FingersHandler(Gesture gesture);
        public delegate void SwipeStart2FingersHandler(Gesture gesture);
        public delegate void Swipe2FingersHandler(Gesture gesture);
        public delegate void PinchHandler(Gesture gesture);
        public delegate void TwistHandler(Gesture gesture);

        public static event TouchUpHandler On_TouchUp;
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;
        public static event TouchStart2FingersHandler On_TouchStart2Fingers;
        public static event TouchUp2FingersHandler On_TouchUp2Fingers;
        public static event SwipeStart2FingersHandler On_SwipeStart2Fingers;
        public static event Swipe2FingersHandler On_Swipe2Fingers;
        public static event PinchHandler On_Pinch;
        public static event TwistHandler On_Twist;

        const float SwipeThreshold = 2f;
        static bool enableTwist = true, enableUIDetection;
        static int oneId = -1; static Vector2 oneStart, oneReported; static bool swiping;
        static bool two, swipe2; static int idA, idB; static Vector2 lastA, lastB;

        /// <summary>
        /// Recognition starts only once the class is first used, such as when a handler subscribes;
        /// the plug-in instead runs from an EasyTouch component in the scene.
        /// </summary>
        static EasyTouch() { Runtime.BeforeUpdate += Tick; }

        public static void SetEnableTwist(bool enable) { enableTwist = enable; }
        /// <summary>
        /// Only stored: the stub never reads it and does no UI detection, which the plug-in does
        /// when this is on.
        /// </summary>
        public static void SetEnableUIDetection(bool enable) { enableUIDetection = enable; }
        public static int GetTouchCount() { return Input.touchCount; }

        static void Tick()
        {
            try { Recognise(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void Recognise()
        {
            var down = new List<Touch>(); var up = new List<Touch>();
            foreach (var t in Input.touches)
                (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled ? up : down).Add(t);
            down.Sort((p, q) => p.fingerId.CompareTo(q.fingerId));

            if (down.Count >= 2) TwoFingers(down[0], down[1]);
            else if (two)
            {
                two = false; swipe2 = false;
                if (On_TouchUp2Fingers != null) On_TouchUp2Fingers(new Gesture());
            }

            if (!two)
            {
                if (down.Count == 1) OneFinger(down[0], false);
                else foreach (var t in up) if (t.fingerId == oneId) OneFinger(t, true);
            }
            foreach (var t in up)
                if (On_TouchUp != null) On_TouchUp(new Gesture());
        }

        static void OneFinger(Touch t, bool ended)
        {
            if (t.fingerId != oneId) { oneId = t.fingerId; oneStart = oneReported = t.position; swiping = false; }
            if (!swiping && (t.position - oneStart).magnitude > SwipeThreshold)
            {
                swiping = true;
                if (On_SwipeStart != null) On_SwipeStart(new Gesture());
            }
            var d = t.position - oneReported;
            if (swiping && d.sqrMagnitude > 0f)
            {
                oneReported = t.position;
                if (On_Swipe != null) On_Swipe(new Gesture { deltaPosition = d, swipeVector = d });
            }
            if (ended) EndOne();
        }

        static void EndOne()
        {
            bool was = swiping;
            swiping = false; oneId = -1;
            if (was && On_SwipeEnd != null) On_SwipeEnd(new Gesture());
        }

        static void TwoFingers(Touch a, Touch b)
        {
            if (!two || a.fingerId != idA || b.fingerId != idB)
            {
                if (oneId >= 0) EndOne();
                bool started = two;
                two = true; swipe2 = false; idA = a.fingerId; idB = b.fingerId; lastA = a.position; lastB = b.position;
                if (!started && On_TouchStart2Fingers != null) On_TouchStart2Fingers(new Gesture());
                return;
            }
            Vector2 da = a.position - lastA, db = b.position - lastB;
            if (da.sqrMagnitude == 0f && db.sqrMagnitude == 0f) return;
            if (Vector2.Dot(da, db) > 0f)
            {
                if (!swipe2) { swipe2 = true; if (On_SwipeStart2Fingers != null) On_SwipeStart2Fingers(new Gesture()); }
                var mid = (da + db) * 0.5f;
                if (On_Swipe2Fingers != null) On_Swipe2Fingers(new Gesture { deltaPosition = mid, swipeVector = mid });
            }
            else
            {
                float pinch = (a.position - b.position).magnitude - (lastA - lastB).magnitude;
                if (Math.Abs(pinch) > 0.01f && On_Pinch != null) On_Pinch(new Gesture { deltaPinch = pinch });
                float twist = Angle(b.position - a.position) - Angle(lastB - lastA);
                while (twist > 180f) twist -= 360f;
                while (twist <= -180f) twist += 360f;
                if (enableTwist && Math.Abs(twist) > 0.01f && On_Twist != null) On_Twist(new Gesture { twistAngle = twist });
            }
            lastA = a.position; lastB = b.position;
        }

        static float Angle(Vector2 v) { return (float)(Math.Atan2(v.y, v.x) * 180.0 / Math.PI); }
    }
}
