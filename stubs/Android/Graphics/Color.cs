// Stand-in for Android.Graphics.Color, PorterDuff and the drawables: values only, nothing is drawn.
namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            A = (byte)(argb >> 24);
            R = (byte)(argb >> 16);
            G = (byte)(argb >> 8);
            B = (byte)argb;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public static implicit operator int(Color color) => color.ToArgb();

        public static Color Argb(int alpha, int red, int green, int blue) => new Color((alpha << 24) | (red << 16) | (green << 8) | blue);

        public static Color Rgb(int red, int green, int blue) => Argb(255, red, green, blue);

        public override string ToString() => "#" + ToArgb().ToString("X8");

        static Color Of(uint argb) => new Color(unchecked((int)argb));

        public static Color AliceBlue => Of(0xFFF0F8FF);
        public static Color AntiqueWhite => Of(0xFFFAEBD7);
        public static Color Beige => Of(0xFFF5F5DC);
        public static Color Black => Of(0xFF000000);
        public static Color Blue => Of(0xFF0000FF);
        public static Color Chocolate => Of(0xFFD2691E);
        public static Color DarkGray => Of(0xFFA9A9A9);
        public static Color DarkKhaki => Of(0xFFBDB76B);
        public static Color DarkViolet => Of(0xFF9400D3);
        public static Color Fuchsia => Of(0xFFFF00FF);
        public static Color Green => Of(0xFF008000);
        public static Color Indigo => Of(0xFF4B0082);
        public static Color Orange => Of(0xFFFFA500);
        public static Color PaleVioletRed => Of(0xFFDB7093);
        public static Color Transparent => Of(0x00000000);
        public static Color White => Of(0xFFFFFFFF);
    }

    public class PorterDuff
    {
        public enum Mode
        {
            Multiply
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal string Name;

        /// <summary>
        /// The filter is ignored here; nothing about the drawable changes.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
        }

        public override string ToString() => Name;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Name = color.ToString();
        }
    }
}
