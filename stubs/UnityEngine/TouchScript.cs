// Stand-in for the TouchScript gesture library (TouchScript.Gestures, TouchScript.Hit): gesture
// components that the host drives with taps, presses, drags and pinches at a place on the screen
// (see Host), raising the events the game's scripts listen to.
using System;
using UnityEngine;

namespace TouchScript.Hit
{
    public struct TouchHit
    {
        public Transform Transform { get; internal set; }
        public Vector3 Point { get; internal set; }
    }
}

namespace TouchScript.Gestures
{
    using TouchScript.Hit;

    public class GestureStateChangeEventArgs : EventArgs
    {
        public Gesture.GestureState State { get; private set; }
        public GestureStateChangeEventArgs(Gesture.GestureState state) { State = state; }
    }

    public abstract class Gesture : Behaviour
    {
        public enum GestureState { Idle, Possible, Began, Changed, Ended, Cancelled, Failed, Recognized = Ended }

        public event EventHandler<GestureStateChangeEventArgs> StateChanged;
        public Vector2 ScreenPosition { get; private set; }
        public Vector2 NormalizedScreenPosition { get { return new Vector2(ScreenPosition.x / Screen.width, ScreenPosition.y / Screen.height); } }
        TouchHit hit;

        public bool GetTargetHitResult(out TouchHit result)
        {
            result = hit;
            return hit.Transform != null;
        }

        /// <summary>A touch at a place on the screen, on what lies there.</summary>
        internal void Touch(Vector2 position, Transform target, Vector3 point)
        {
            ScreenPosition = position;
            hit = new TouchHit { Transform = target, Point = point };
        }

        internal void SetState(GestureState state)
        {
            EventHandler<GestureStateChangeEventArgs> handler = StateChanged;
            if (handler != null) Engine.Guard(() => handler(this, new GestureStateChangeEventArgs(state)));
        }
    }

    public class TapGesture : Gesture
    {
        public event EventHandler<EventArgs> Tapped;
        internal void Tap()
        {
            SetState(GestureState.Recognized);
            EventHandler<EventArgs> handler = Tapped;
            if (handler != null) Engine.Guard(() => handler(this, EventArgs.Empty));
            SetState(GestureState.Idle);
        }
    }

    public class LongPressGesture : Gesture { }

    [Flags]
    public enum TransformType { Translation = 1, Rotation = 2, Scaling = 4 }

    public class ScreenTransformGesture : Gesture
    {
        /// <summary>Which changes this gesture reports: a one-finger drag, or a two-finger pinch.</summary>
        public TransformType Type = TransformType.Translation | TransformType.Rotation | TransformType.Scaling;
        public event EventHandler<EventArgs> Transformed;
        public Vector3 DeltaPosition { get; private set; }
        public float DeltaRotation { get; private set; }
        public float DeltaScale { get; private set; } = 1f;

        internal void Transform(Vector3 deltaPosition, float deltaScale)
        {
            DeltaPosition = deltaPosition;
            DeltaRotation = 0f;
            DeltaScale = deltaScale;
            EventHandler<EventArgs> handler = Transformed;
            if (handler != null) Engine.Guard(() => handler(this, EventArgs.Empty));
        }
    }
}
