// Stand-in for Android.Media.ExifInterface: the EXIF orientation as SkiaSharp reads it.
using SkiaSharp;

namespace Android.Media
{
    public class ExifInterface
    {
        public const string TagOrientation = "Orientation";

        readonly int orientation;

        public ExifInterface(string filename)
        {
            using (var codec = SKCodec.Create(filename))
            {
                orientation = codec == null ? -1 : (int)codec.EncodedOrigin;
            }
        }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            // Other tags always give the default, unlike Android, which reads them.
            return tag == TagOrientation && orientation > 0 ? orientation : defaultValue;
        }
    }
}
