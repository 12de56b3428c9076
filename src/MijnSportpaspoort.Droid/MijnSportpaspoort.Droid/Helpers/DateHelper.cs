using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MijnSportpaspoort.Helpers
{
    public class DateHelper
    {
        /// <summary>
        /// Entries are read by position through ElementAt and IndexOf, so they must stay ordered
        /// Monday to Sunday.
        /// </summary>
        public static Dictionary<string, string> DayNames { get; private set; } = new Dictionary<string, string>()
        {
            {"MA", "Maandag"},
            {"DI", "Dinsdag"},
            {"WO", "Woensdag"},
            {"DO", "Donderdag"},
            {"VR", "Vrijdag"},
            {"ZA", "Zaterdag"},
            {"ZO", "Zondag"}
        };

        /// <summary>
        /// Get the long version of a date in Dutch
        /// </summary>
        public static string GetLongDate(DateTime date)
        {
            // Only the month name is localised. The day is zero-padded ("05"), the year is
            // numeric, and the weekday comes from DayNames.
            var dutch = CultureInfo.CreateSpecificCulture("nl");

            var dayName = DayNames.Values.ElementAt(DateHelper.GetDayOfWeek(date));
            var day = date.ToString("dd");
            var month = date.ToString("MMMM", dutch);
            var year = date.ToString("yyyy");

            return dayName + " " + day + " " + month + " " + year;
        }

        /// <summary>
        /// Get the day of the week of a date, with Monday as 0
        /// </summary>
        public static int GetDayOfWeek(DateTime date)
        {
            var day = (int)date.DayOfWeek;

            // DayOfWeek puts Sunday at 0. Shift so Monday is 0 and Sunday is 6.
            if (day == 0)
            {
                return 6; 
            }
            return day - 1; 
        }

        /// <summary>
        /// Get the day of the week of a short weekday name, with Monday as 0
        /// </summary>
        public static int GetDayOfWeek(string shortDay)
        {
            // Returns -1 for unknown or null codes. Matching is case-sensitive.
            return DateHelper.DayNames.Keys.ToList().IndexOf(shortDay);
        }

        /// <summary>
        /// Convert a short version to long version Weekday
        /// </summary>
        public static string ConvertShortToLongWeekDay(string shortDay)
        {
            if (string.IsNullOrEmpty(shortDay) || !DayNames.ContainsKey(shortDay)) 
            { 
                return string.Empty; 
            }

            return DayNames[shortDay];
        }
    }
}
