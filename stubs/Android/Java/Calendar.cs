// Stand-in for Java.Util.Calendar: a local date and time.
using System;

namespace Java.Util
{
    public enum CalendarField
    {
        Year = 1,
        DayOfYear = 6,
        HourOfDay = 11,
        Minute = 12
    }

    public class Calendar
    {
        DateTime value = DateTime.Now;

        public static Calendar Instance => new Calendar();

        public long TimeInMillis => new DateTimeOffset(value).ToUnixTimeMilliseconds();

        public void Set(CalendarField field, int v)
        {
            switch (field)
            {
                case CalendarField.Year:
                    // From February 29, a non-leap year gives February 28 here, whereas Java's
                    // lenient Calendar gives March 1.
                    value = value.AddYears(v - value.Year);
                    break;
                case CalendarField.DayOfYear:
                    value = new DateTime(value.Year, 1, 1).AddDays(v - 1) + value.TimeOfDay;
                    break;
                case CalendarField.HourOfDay:
                    value = value.AddHours(v - value.Hour);
                    break;
                case CalendarField.Minute:
                    value = value.AddMinutes(v - value.Minute);
                    break;
            }
        }
    }
}
