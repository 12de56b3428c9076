// Stand-in for Android.Graphics.Bitmap, BitmapFactory and Matrix: handed on to SkiaSharp.
using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap
    {
        internal SKBitmap Native;

        internal Bitmap(SKBitmap native)
        {
            Native = native;
        }

        public int Width => Native.Width;

        public int Height => Native.Height;

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            return Native.Encode(stream, format.Format, quality);
        }

        public void Recycle()
        {
            Native.Dispose();
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var bounds = m.Native.MapRect(SKRect.Create(width, height));
            var result = new SKBitmap((int)System.Math.Round(bounds.Width), (int)System.Math.Round(bounds.Height));
            using (var canvas = new SKCanvas(result))
            using (var image = SKImage.FromBitmap(source.Native))
            {
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(m.Native);
                canvas.DrawImage(image, SKRect.Create(x, y, width, height), SKRect.Create(width, height), new SKSamplingOptions(filter ? SKFilterMode.Linear : SKFilterMode.Nearest));
            }
            return new Bitmap(result);
        }

        public class Config
        {
            public static Config Argb4444 { get; } = new Config();
        }

        public class CompressFormat
        {
            internal SKEncodedImageFormat Format;

            public static CompressFormat Jpeg { get; } = new CompressFormat { Format = SKEncodedImageFormat.Jpeg };
        }
    }

    public class BitmapFactory
    {
        public class Options
        {
            public bool InJustDecodeBounds { get; set; }
            public bool InDither { get; set; }
            public Bitmap.Config InPreferredConfig { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Task<Bitmap> DecodeFileAsync(string pathName)
        {
            return DecodeFileAsync(pathName, new Options());
        }

        public static Task<Bitmap> DecodeFileAsync(string pathName, Options opts)
        {
            return Task.Run(() => DecodeFile(pathName, opts));
        }

        static Bitmap DecodeFile(string pathName, Options opts)
        {
            using (var codec = SKCodec.Create(pathName))
            {
                opts.OutWidth = codec?.Info.Width ?? -1;
                opts.OutHeight = codec?.Info.Height ?? -1;
                if (codec == null || opts.InJustDecodeBounds)
                {
                    return null;
                }
                // The sample size is used as given, where Android rounds it down to a power of
                // two: 3 gives a third of the width here. InDither and InPreferredConfig are
                // ignored.
                var sample = System.Math.Max(1, opts.InSampleSize);
                var size = codec.GetScaledDimensions(1f / sample);
                var bitmap = SKBitmap.Decode(codec, codec.Info.WithSize(size.Width, size.Height));
                int width = System.Math.Max(1, opts.OutWidth / sample), height = System.Math.Max(1, opts.OutHeight / sample);
                if (bitmap.Width > width + 1)
                {
                    var resized = bitmap.Resize(new SKImageInfo(width, height), new SKSamplingOptions(SKFilterMode.Linear));
                    bitmap.Dispose();
                    bitmap = resized;
                }
                return new Bitmap(bitmap);
            }
        }

        /// <summary>
        /// Ignores the resource id and gives a blank transparent 48 by 48 bitmap, unlike Android,
        /// which decodes the resource image.
        /// </summary>
        public static Bitmap DecodeResource(Resources res, int id)
        {
            var bitmap = new SKBitmap(48, 48);
            bitmap.Erase(SKColors.Transparent);
            return new Bitmap(bitmap);
        }
    }

    public class Matrix
    {
        internal SKMatrix Native = SKMatrix.Identity;

        public bool PostRotate(float degrees)
        {
            Native = Native.PostConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }
    }
}
