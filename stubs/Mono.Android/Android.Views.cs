// Stand-in for Android.Views (Mono.Android): a touch that the host dispatches to a view reaches its
// Touch listeners; a gesture detector tells taps, double taps and long presses apart by the events'
// times (long press 500 ms, double tap within 300 ms).
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    [Flags]
    public enum MetaKeyStates
    {
        None = 0,
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float x, y;

        MotionEvent(long downTime, long eventTime, MotionEventActions action, float x, float y)
        {
            DownTime = downTime;
            EventTime = eventTime;
            Action = action;
            this.x = x;
            this.y = y;
        }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
            => new MotionEvent(downTime, eventTime, action, x, y);

        public long DownTime { get; }

        public long EventTime { get; }

        public MotionEventActions Action { get; }

        public float GetX() => x;

        public float GetY() => y;
    }

    public class View : Java.Lang.Object
    {
        public event EventHandler<TouchEventArgs> Touch;

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var args = new TouchEventArgs(true, e);
            var touch = Touch;
            if (touch == null)
                return false;
            touch(this, args);
            return args.Handled;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }
    }

    public class ViewGroup : View
    {
    }

    public class GestureDetector : Java.Lang.Object
    {
        const long LongPressTimeout = 500;
        const long DoubleTapTimeout = 300;
        readonly IOnGestureListener listener;
        MotionEvent down, lastTapUp;
        bool longPressed, doubleTapping;

        public GestureDetector(Context context, IOnGestureListener listener) { this.listener = listener; }

        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action) {
            case MotionEventActions.Down:
                var previousDown = down;
                doubleTapping = lastTapUp != null && e.EventTime - lastTapUp.EventTime <= DoubleTapTimeout && listener is IOnDoubleTapListener;
                down = e;
                longPressed = false;
                return doubleTapping && ((IOnDoubleTapListener) listener).OnDoubleTap(previousDown);
            case MotionEventActions.Move:
                return LongPress(e);
            case MotionEventActions.Up:
                bool handled = LongPress(e) || (!longPressed && !doubleTapping && listener.OnSingleTapUp(e));
                lastTapUp = longPressed || doubleTapping ? null : e;
                return handled;
            }
            return false;
        }

        bool LongPress(MotionEvent e)
        {
            if (down == null || longPressed || doubleTapping || e.EventTime - down.EventTime < LongPressTimeout)
                return false;
            longPressed = true;
            listener.OnLongPress(down);
            return true;
        }

        public interface IOnGestureListener : IJavaObject
        {
            bool OnSingleTapUp(MotionEvent e);

            void OnLongPress(MotionEvent e);
        }

        public interface IOnDoubleTapListener : IJavaObject
        {
            bool OnDoubleTap(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnSingleTapUp(MotionEvent e) => false;

            public virtual void OnLongPress(MotionEvent e)
            {
            }

            public virtual bool OnDoubleTap(MotionEvent e) => false;
        }
    }
}
