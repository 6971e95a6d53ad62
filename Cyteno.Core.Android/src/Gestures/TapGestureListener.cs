/*
 * Dispatches Android single and double taps to tap recognizers held in a list. OnSingleTapUp looks
 * up the recognizer with NumberOfTapsRequired 1 and OnDoubleTap the one with 2. A match runs with
 * the tap point converted to Forms units and reports the tap as handled. Without a match, the base
 * listener's result is returned.
 */
using Cyteno.Core.Gestures;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.Collections.Generic;
using Android.Views;
using System.Linq;
using TapGestureRecognizer = Cyteno.Core.Gestures.TapGestureRecognizer;

namespace Cyteno.Core.Android.Gestures
{
    public class TapGestureListener : BaseGestureListener<TapGestureRecognizer>
    {
        /// <summary>
        /// Lookups take the first match, so if the constructor is given two recognizers with the
        /// same tap count, the earlier one handles the tap.
        /// </summary>
        IList<TapGestureRecognizer> recognizers = new List<TapGestureRecognizer>();

        public TapGestureListener(IVisualElementRenderer renderer, params TapGestureRecognizer[] recogniers) : base(renderer)
        {
            recognizers.AddAll(recogniers);
        }

        public void AddRecognizer(TapGestureRecognizer recognier)
        {
            // Keeps one entry per tap count. For example, adding a new 2-tap recognizer first
            // drops the existing one, so double taps reach the new one.
            RemoveRecognizer(recognier.NumberOfTapsRequired);
            recognizers.Add(recognier);
        }

        public int CountRecognizers()
        {
            return recognizers.Count;
        }

        public void RemoveRecognizer(int numberOfTapsRequired)
        {
            // Removes at most the first recognizer with that count, and does nothing when none
            // matches.
            var recognier = recognizers.FirstOrDefault((r) => r.NumberOfTapsRequired == numberOfTapsRequired);
            if (recognier != null)
            {
                recognizers.Remove(recognier);
            }
        }

        public override bool OnDoubleTap(MotionEvent e)
        {
            var recognier = recognizers.FirstOrDefault((r) => r.NumberOfTapsRequired == 2);
            if(recognier != null)
            {
                recognier.execute(iRenderer.Element, toXFDimension(e.GetX()), toXFDimension(e.GetY()), 0.0, 0.0, getSize(iRenderer.Element), getSize(iRenderer.Element));
                return true;
            }
            return base.OnDoubleTap(e);
        }

        public override bool OnSingleTapUp(MotionEvent e)
        {
            var recognier = recognizers.FirstOrDefault((r) => r.NumberOfTapsRequired == 1);
            if (recognier != null)
            {
                recognier.execute(iRenderer.Element, toXFDimension(e.GetX()), toXFDimension(e.GetY()), 0.0, 0.0, getSize(iRenderer.Element), getSize(iRenderer.Element));
                return true;
            }
            return base.OnSingleTapUp(e);
        }
    }
}
