// Stand-in for Android.Util: attribute sets, units and a fixed screen of 160 dpi (1 dp = 1 px).
namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public enum ComplexUnitType
    {
        Dip = 1,
        Sp = 2
    }

    public enum DisplayMetricsDensity
    {
        Medium = 160
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetricsDensity DensityDpi { get; } = DisplayMetricsDensity.Medium;
        public float Density => (int)DensityDpi / 160f;
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            return value * metrics.Density;
        }
    }
}
