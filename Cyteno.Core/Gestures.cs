using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Cyteno.Core
{
    public interface IApp
    {
        double PixelToXF(double nativeDimension);
    }

    /// <summary>The platform's hook that attaches a recognizer's touch handling to an element, and takes it off again.</summary>
    public interface GestureRecognizerCreator
    {
        void Attach(VisualElement view, GestureRecognizer recognizer);
        void Detach(VisualElement view, GestureRecognizer recognizer);
    }

    /// <summary>A gesture on a Forms element; Handler gets the element and the touch point in Forms units.</summary>
    public abstract class GestureRecognizer
    {
        public Action<VisualElement, Point> Handler { get; set; }
    }

    public class TapRecognizer : GestureRecognizer
    {
        public int NumberOfTapsRequired { get; set; } = 1;

        public Gestures.TapGestureRecognizer CreateGestureRecognizer() => new Gestures.TapGestureRecognizer(NumberOfTapsRequired, Handler);

        public static implicit operator Gestures.TapGestureRecognizer(TapRecognizer recognizer) => recognizer.CreateGestureRecognizer();
    }

    public class LongTapRecognizer : GestureRecognizer
    {
        public Gestures.LongTapGestureRecognizer CreateGestureRecognizer() => new Gestures.LongTapGestureRecognizer(Handler);

        public static implicit operator Gestures.LongTapGestureRecognizer(LongTapRecognizer recognizer) => recognizer.CreateGestureRecognizer();
    }

    public enum BluetoothState
    {
        Unknown = 0,
        On,
        Off,
    }

    public static class CollectionExtensions
    {
        public static void AddAll<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }
    }
}

namespace Cyteno.Core.Gestures
{
    public abstract class BaseGestureRecognizer
    {
        readonly Action<VisualElement, Point> handler;

        protected BaseGestureRecognizer(Action<VisualElement, Point> handler) { this.handler = handler; }

        /// <summary>Runs the handler with the touch point; taps and long taps pass no movement (dx, dy) and the element's size twice.</summary>
        public void execute(VisualElement element, double x, double y, double dx, double dy, Size size, Size totalSize) => handler?.Invoke(element, new Point(x, y));
    }

    public class TapGestureRecognizer : BaseGestureRecognizer
    {
        public TapGestureRecognizer(int numberOfTapsRequired, Action<VisualElement, Point> handler) : base(handler)
        {
            NumberOfTapsRequired = numberOfTapsRequired;
        }

        public int NumberOfTapsRequired { get; }
    }

    public class LongTapGestureRecognizer : BaseGestureRecognizer
    {
        public LongTapGestureRecognizer(Action<VisualElement, Point> handler) : base(handler) { }
    }
}
