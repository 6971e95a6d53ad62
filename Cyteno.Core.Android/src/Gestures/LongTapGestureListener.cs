/*
 * Forwards an Android long press to one LongTapGestureRecognizer, with the press point converted
 * to Forms units.
 */
using Cyteno.Core.Gestures;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Views;

namespace Cyteno.Core.Android.Gestures
{
    public class LongTapGestureListener : BaseGestureListener<LongTapGestureRecognizer>
    {
        LongTapGestureRecognizer recognizer;

        public LongTapGestureListener(IVisualElementRenderer renderer, LongTapGestureRecognizer recognier) : base(renderer)
        {
            recognizer = recognier;
        }

        public override void OnLongPress(MotionEvent e)
        {
            // A null recognizer turns long presses into a no-op. The same element size is passed
            // twice, and the two 0.0 arguments are fixed.
            if(recognizer != null)
            {
                recognizer.execute(iRenderer.Element, toXFDimension(e.GetX(
                    )), toXFDimension(e.GetY()), 0.0, 0.0, getSize(iRenderer.Element), getSize(iRenderer.Element));
            }
        }
    }
}
