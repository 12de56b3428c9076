/*
 * Plain data for one bar entry: an identifier, a float value and a label that starts empty rather
 * than null.
 */
namespace Lorsaro.Android.Bargraph
{
    public class DataPoint
    {
        public int BarIdentifier { get; set; }
        public float Value { get; set; }
        public string Label { get; set; } = string.Empty;
    }
}
