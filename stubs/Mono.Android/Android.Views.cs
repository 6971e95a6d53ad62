// Stand-in for Android.Views (Mono.Android): a touch that the host dispatches to a view reaches its
// Touch listeners, a click its Click listeners; views learn when their window is shown; a gesture
// detector tells taps, double taps and long presses apart by the events' times (long press 500 ms,
// double tap within 300 ms).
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

        MotionEvent(long eventTime, MotionEventActions action, float x, float y)
        {
            EventTime = eventTime;
            Action = action;
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// downTime and metaState are dropped, whereas Android keeps both on the event.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
            => new MotionEvent(eventTime, action, x, y);

        public long EventTime { get; }

        public MotionEventActions Action { get; }

        public float GetX() => x;

        public float GetY() => y;
    }

    public class View : Java.Lang.Object
    {
        public View() { }

        public View(Context context) { }

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler Click;

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public bool Clickable { get; set; }

        public bool IsAttachedToWindow { get; private set; }

        /// <summary>Nothing is drawn here, so the colour is not kept.</summary>
        public void SetBackgroundColor(Android.Graphics.Color color)
        {
        }

        public virtual bool PerformClick()
        {
            var click = Click;
            click?.Invoke(this, EventArgs.Empty);
            return click != null;
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        /// <summary>The window that holds the view is shown.</summary>
        internal virtual void AttachToWindow()
        {
            IsAttachedToWindow = true;
            OnAttachedToWindow();
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var args = new TouchEventArgs(true, e);
            var touch = Touch;
            // The touch stops here when there is no Touch listener or the listener sets Handled to
            // false, whereas Android would pass it on to OnTouchEvent, where an up on a clickable
            // view performs a click.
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
        readonly System.Collections.Generic.List<View> children = new System.Collections.Generic.List<View>();

        public ViewGroup() { }

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => children[index];

        public void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            // A child that already belongs to another group is added again without an error,
            // whereas Android throws IllegalStateException when the child already has a parent.
            children.Add(child);
            if (IsAttachedToWindow)
                child.AttachToWindow();
        }

        internal override void AttachToWindow()
        {
            base.AttachToWindow();
            children.ForEach(child => child.AttachToWindow());
        }

        public class LayoutParams : Java.Lang.Object
        {
            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }

    /// <summary>A dialog's window: its decor view holds the content.</summary>
    public class Window : Java.Lang.Object
    {
        public View DecorView { get; } = new ViewGroup();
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
            // A long press is noticed only when a later Move or Up arrives at least 500 ms after
            // the down, whereas Android fires it from a timer with no further event needed.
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
