// Stand-in for Android.Content.Res: colours and dimensions from the embedded values/colors.xml and values/dimens.xml.
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public Color GetColor(int id, Theme theme) => new Color(ResourceTable.Color(id));

        /// <summary>
        /// Values under half a pixel give 0 here; Android gives at least 1 for a nonzero size.
        /// </summary>
        public int GetDimensionPixelSize(int id) => (int)(ResourceTable.Dimension(id) + 0.5f);

        public Drawable GetDrawable(int id) => new Drawable { Name = ResourceTable.Need(id).Name };

        public class Theme : Java.Lang.Object
        {
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
        internal ColorStateList(int color)
        {
            DefaultColor = color;
        }

        public int DefaultColor { get; }
    }
}
