/*
 * Maps a weekday to one of seven fixed chart colours by indexing the array with DayOfWeek, where
 * Sunday is 0 and Saturday is 6.
 */
using System;
using Android.Graphics;

namespace MijnSportpaspoort.Droid.Helpers
{
    public class ChartColors
    {
        /// <summary>
        /// Seven colours, one for each weekday, in DayOfWeek order.
        /// </summary>
        private static Color[] colors = new[] {
            Color.Rgb(145, 255, 247),
            Color.Rgb(28, 193, 181),
            Color.Rgb(182, 217, 215),
            Color.Rgb(157, 197, 195),
            Color.Rgb(123, 170, 167),
            Color.Rgb(80, 126, 123),
            Color.Rgb(53, 108, 104),
        };

        public static Color FromDateTime(DateTime date)
        {
            return colors[(int)date.DayOfWeek];
        }

        public static Color FromDayOfWeek(int DayOfWeek)
        {
            // Values outside 0–6 throw IndexOutOfRangeException.
            return colors[DayOfWeek];
        }
    }
}
