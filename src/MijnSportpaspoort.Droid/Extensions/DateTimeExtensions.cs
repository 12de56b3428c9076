/*
 * Extension that returns midnight of the same day, keeping the DateTime's Kind.
 */
using System;

namespace MijnSportpaspoort.Extensions
{
    public static class DateTimeExtensions
    {
        public static DateTime WithoutTime(this DateTime date)
        {
            return date.Date;
        }
    }
}
