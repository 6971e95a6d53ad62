// Stand-in for Android.Graphics (Mono.Android): bitmaps are decoded and encoded for real by SkiaSharp.
using System.IO;
using Android.Content.Res;
using SkiaSharp;

namespace Android.Graphics
{
    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        /// <summary>Null when the file is missing (the options untouched) or is no image (sizes -1); with InJustDecodeBounds only the sizes are read.</summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!File.Exists(pathName))
                return null;
            using var codec = SKCodec.Create(pathName);
            if (opts != null) {
                opts.OutWidth = codec?.Info.Width ?? -1;
                opts.OutHeight = codec?.Info.Height ?? -1;
            }
            return codec == null || opts?.InJustDecodeBounds == true ? null : new Bitmap(SKBitmap.Decode(codec));
        }

        public static Bitmap DecodeResource(Resources res, int id, Options opts)
        {
            // The file is decoded at its stored size, whereas Android scales a resource bitmap to
            // the screen density by default.
            var path = res.PathOf(id);
            return path == null ? null : DecodeFile(path, opts);
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        readonly SKBitmap pixels;

        internal Bitmap(SKBitmap pixels) { this.pixels = pixels; }

        public int Width => pixels.Width;

        public int Height => pixels.Height;

        /// <summary>
        /// The config argument is ignored, whereas Android creates the bitmap in the config it is
        /// given.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new SKBitmap(width, height));

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // The quality goes to SkiaSharp as it is.
            using var data = pixels.Encode(format.Format, quality);
            if (data == null)
                return false;
            data.SaveTo(stream);
            return true;
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            CompressFormat(SKEncodedImageFormat format) { Format = format; }

            public static CompressFormat Jpeg { get; } = new CompressFormat(SKEncodedImageFormat.Jpeg);

            public static CompressFormat Png { get; } = new CompressFormat(SKEncodedImageFormat.Png);

            internal SKEncodedImageFormat Format { get; }
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
        }
    }

    /// <summary>A colour as its ARGB value.</summary>
    public struct Color
    {
        readonly int argb;

        public Color(int argb) { this.argb = argb; }

        public static Color Transparent => new Color(0);
    }
}
