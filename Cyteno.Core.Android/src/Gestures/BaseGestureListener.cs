/*
 * Base for Android gesture listeners that forward native gestures to a Xamarin.Forms element. It
 * keeps that element's renderer for subclasses, reports the element's size and converts native
 * pixel values to Forms units.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Cyteno.Core.Android.Gestures
{
    public class BaseGestureListener<T> : GestureDetector.SimpleOnGestureListener
        where T : Cyteno.Core.Gestures.BaseGestureRecognizer
    {
        protected IVisualElementRenderer iRenderer;

        public BaseGestureListener(IVisualElementRenderer renderer)
        {
            this.iRenderer = renderer;
        }

        protected Size getSize(VisualElement view)
        {
            return new Size(view.Width, view.Height);
        }

        /// <summary>
        /// Each call resolves IApp through DependencyService and delegates the conversion to its
        /// PixelToXF.
        /// </summary>
        protected double toXFDimension(double nativeDimension)
        {
            return DependencyService.Get<Cyteno.Core.IApp>().PixelToXF(nativeDimension);
        }
    }
}
