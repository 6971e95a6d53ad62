/*
 * Binds tap and long-tap recognizers on Xamarin.Forms elements to Android GestureDetector
 * instances fed by the renderer ViewGroup's Touch event. Attach and Detach look up the element's
 * Android renderer and do nothing when it has none yet. Per-element state (detector, tap listener,
 * touch handler delegate) lives in attached bindable properties on the Forms element, so later
 * calls can find, reuse and remove it. All tap recognizers on one element share one detector and
 * one listener. Long tap gets its own detector and handler.
 */
using System;
using BindableProperty = Xamarin.Forms.BindableProperty;
using VisualElement = Xamarin.Forms.VisualElement;
using IVisualElementRenderer = Xamarin.Forms.Platform.Android.IVisualElementRenderer;

namespace Cyteno.Core.Android.Gestures;

public class GestureImpl : GestureRecognizerCreator
{
    /// <summary>
    /// This property holds the shared tap detector. Its presence marks that tap handling is already
    /// wired for the element.
    /// </summary>
    private static readonly BindableProperty ANDROID_GESTURE =
        BindableProperty.CreateAttached("TapGestureDetector",
            typeof(global::Android.Views.GestureDetector), typeof(VisualElement), null);

    private static readonly BindableProperty TAP_GESTURE_LISTENER =
     BindableProperty.CreateAttached("TapGestureListener",
         typeof(TapGestureListener), typeof(VisualElement), null);

    /// <summary>
    /// The exact delegate added to Touch is kept so that Detach can remove the same instance. A
    /// newly built lambda would not match and would stay subscribed.
    /// </summary>
    private static readonly BindableProperty TAP_GESTURE_HANDLER =
     BindableProperty.CreateAttached("TapGestureHandler",
         typeof(EventHandler<global::Android.Views.View.TouchEventArgs>), typeof(VisualElement), null);

    /// <summary>
    /// Despite its name, this property stores the long-tap GestureDetector, not a listener.
    /// </summary>
    private static readonly BindableProperty LONG_TAP_GESTURE_LT =
        BindableProperty.CreateAttached("LongTapGestureListener",
            typeof(global::Android.Views.GestureDetector), typeof(VisualElement), null);

    private static readonly BindableProperty LONG_TAP_GESTURE_HANDLER =
     BindableProperty.CreateAttached("LongTapGestureHandler",
         typeof(EventHandler<global::Android.Views.View.TouchEventArgs>), typeof(VisualElement), null);

    public void Attach(VisualElement view, GestureRecognizer recognizer)
    {
        var ren = Xamarin.Forms.Platform.Android.Platform.GetRenderer(view);
        if (ren is not null)
        {
            doAttach(ren, recognizer);
        }
    }

    public void Detach(VisualElement view, GestureRecognizer recognizer)
    {
        var ren = Xamarin.Forms.Platform.Android.Platform.GetRenderer(view);
        if (ren is not null)
        {
            doDetach(ren, recognizer);
        }
    }

    protected void doAttach(IVisualElementRenderer renderer, GestureRecognizer recognizer)
    {
        if (recognizer is TapRecognizer)
        {
            var tap = recognizer as TapRecognizer;
            var gd = renderer.Element.GetValue(ANDROID_GESTURE)
                          as global::Android.Views.GestureDetector;
            var gl = renderer.Element.GetValue(TAP_GESTURE_LISTENER)
                          as TapGestureListener;
            // On the first tap recognizer, the detector, listener and handler are created and
            // stored together, and Touch is subscribed once. Later tap recognizers only join the
            // existing listener.
            if (gd is null)
            {
                gl = new TapGestureListener(renderer, tap);

                gd = new global::Android.Views.GestureDetector(CytenoActivity.GetContext(), gl);
                EventHandler<global::Android.Views.View.TouchEventArgs> handler =
                    (sender, e) => gd.OnTouchEvent(e.Event);
                renderer.Element.SetValue(ANDROID_GESTURE, gd);
                renderer.Element.SetValue(TAP_GESTURE_LISTENER, gl);
                renderer.Element.SetValue(TAP_GESTURE_HANDLER, handler);
                renderer.ViewGroup.Touch += handler;
            }
            else if (gl is not null)
            {
                gl.AddRecognizer(tap);
            }
        }
        else if (recognizer is LongTapRecognizer)
        {
            var lt = recognizer as LongTapRecognizer;
            var longTap = renderer.Element.GetValue(LONG_TAP_GESTURE_LT)
                          as global::Android.Views.GestureDetector;
            // Only the first long-tap recognizer on an element is wired. Later ones are ignored
            // while a long-tap detector is stored.
            if (longTap is null)
            {
                longTap = new global::Android.Views.GestureDetector(CytenoActivity.GetContext(), new LongTapGestureListener(renderer, lt));
                EventHandler<global::Android.Views.View.TouchEventArgs> handler =
                     (sender, e) => longTap.OnTouchEvent(e.Event);
                renderer.Element.SetValue(LONG_TAP_GESTURE_LT, longTap);
                renderer.Element.SetValue(LONG_TAP_GESTURE_HANDLER, handler);
                renderer.ViewGroup.Touch += handler;
            }
        }
    }

    protected void doDetach(IVisualElementRenderer renderer, GestureRecognizer recognizer)
    {
        if (recognizer is TapRecognizer)
        {
            var tap = recognizer as TapRecognizer;
            var gd = renderer.Element.GetValue(ANDROID_GESTURE)
                          as global::Android.Views.GestureDetector;
            var gl = renderer.Element.GetValue(TAP_GESTURE_LISTENER)
                          as TapGestureListener;
            var handler = renderer.Element.GetValue(TAP_GESTURE_HANDLER)
                          as EventHandler<global::Android.Views.View.TouchEventArgs>;
            // This happens when nothing was attached or the state is partial. Detach then does
            // nothing.
            if (gd is null || gl is null || handler is null)
            {
                return;
            }

            // The recognizer is removed by its NumberOfTapsRequired, read from a freshly created
            // gesture recognizer, rather than by reference.
            gl.RemoveRecognizer(tap.CreateGestureRecognizer().NumberOfTapsRequired);
            // Teardown waits until the last tap recognizer is gone, since all of them share the
            // same detector and Touch handler.
            if (gl.CountRecognizers() == 0)
            {
                renderer.ViewGroup.Touch -= handler;
                renderer.Element.ClearValue(ANDROID_GESTURE);
                renderer.Element.ClearValue(TAP_GESTURE_LISTENER);
                renderer.Element.ClearValue(TAP_GESTURE_HANDLER);
            }
        }
        else if (recognizer is LongTapRecognizer)
        {
            var longTap = renderer.Element.GetValue(LONG_TAP_GESTURE_LT)
                          as global::Android.Views.GestureDetector;
            var handler = renderer.Element.GetValue(LONG_TAP_GESTURE_HANDLER)
                          as EventHandler<global::Android.Views.View.TouchEventArgs>;
            if (longTap is null || handler is null)
            {
                return;
            }

            // This unsubscribes and clears long-tap state no matter which long-tap recognizer is
            // passed.
            renderer.ViewGroup.Touch -= handler;
            renderer.Element.ClearValue(LONG_TAP_GESTURE_LT);
            renderer.Element.ClearValue(LONG_TAP_GESTURE_HANDLER);
        }
    }
}
