/*
 * Reads an image's pixel width and height without decoding its pixels, from either a file path or
 * a drawable resource. It also converts between Xamarin.Forms units and device pixels using the
 * display density.
 */
using Android.Graphics;
using System;
using System.Linq;
using Cyteno.Core.Shared.Services;
using Xamarin.Forms;

namespace Cyteno.Core.Android.Services
{
    public class DimensionService : IWindowService
    {
        #region WindowService Implementation
        public Size SizeOf(FileImageSource source)
        {
            string resourceName = source.File;
            int resourceID = 0;

            // InJustDecodeBounds makes the decoder fill only OutWidth and OutHeight, without
            // allocating a bitmap.
            BitmapFactory.Options metrics = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };

            // A slash marks a file path. A bare name is looked up as a drawable resource.
            if (resourceName.Contains("/"))
            {            
                BitmapFactory.DecodeFile(source.File, metrics);
            }
            else
            {
                // Resource names use underscores and no extension, so "my-icon.png" or "my-icon.jpg"
                // becomes "my_icon".
                resourceName = System.IO.Path.GetFileNameWithoutExtension(source.File).Replace('-', '_');
                resourceID = Forms.Context.Resources.GetIdentifier(resourceName, "drawable", Forms.Context.PackageName);
                BitmapFactory.DecodeResource(Forms.Context.Resources, resourceID, metrics);                
            }

            return new Size(metrics.OutWidth, metrics.OutHeight);
        }
        public double XFToPixel(double size)
        {
            // With density 2.0, a size of 10 units gives 20 pixels. PixelToXF divides by the same
            // density to reverse this.
            return size * Forms.Context.Resources.DisplayMetrics.Density;
        }
        public double PixelToXF(double size)
        {
            return size / Forms.Context.Resources.DisplayMetrics.Density;
        }        
        #endregion WindowService Implementation

    }
}
