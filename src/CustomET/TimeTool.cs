/*
 * Date and time helpers: the difference of two times in days, hours, minutes or seconds, a count
 * of seconds as hh, mm and ss, the start of a day, its noon and the Monday of its week, and Unix
 * seconds.
 */
using System;

namespace CustomET
{
    public static class TimeTool
    {
        /// <summary>
        /// a - b in the unit "d" (days), "H" (hours), "M" (minutes) or "S" (seconds), with the
        /// fraction kept: 90 seconds in "M" gives 1.5.
        /// </summary>
        public static double GetDiff(DateTime a, DateTime b, string unit)
        {
            TimeSpan diff = a - b;
            switch (unit)
            {
                case "d":
                    return diff.TotalDays;
                case "H":
                    return diff.TotalHours;
                case "M":
                    return diff.TotalMinutes;
                case "S":
                    return diff.TotalSeconds;
            }
            throw new ArgumentException("unknown time unit: " + unit);
        }

        /// <summary>
        /// 3725 seconds gives {"01", "02", "05"}. Hours are not wrapped at a day, so a week gives
        /// "168".
        /// </summary>
        public static string[] ToFormateTime(int seconds)
        {
            return new string[]
            {
                (seconds / 3600).ToString("00"),
                (seconds % 3600 / 60).ToString("00"),
                (seconds % 60).ToString("00")
            };
        }

        /// <summary>
        /// 3725 seconds with ":" gives "01:02:05".
        /// </summary>
        public static string ToFormateTime(int seconds, string separator)
        {
            return string.Join(separator, ToFormateTime(seconds));
        }

        public static DateTime GetDateTimeOfZero(DateTime time)
        {
            return time.Date;
        }

        public static DateTime GetDateTimeOfHalf(DateTime time)
        {
            return time.Date.AddHours(12);
        }

        /// <summary>
        /// 00:00 of the Monday that starts the week of time; a Sunday belongs to the week that
        /// began six days before.
        /// </summary>
        public static DateTime GetDateTimeOfMonday(DateTime time)
        {
            int daysSinceMonday = ((int)time.DayOfWeek + 6) % 7;
            return time.Date.AddDays(-daysSinceMonday);
        }

        /// <summary>
        /// Seconds since 1970-01-01 00:00 UTC; a local time is turned to UTC first, so
        /// DateTime.Now and the start of today compare as the instants they are.
        /// </summary>
        public static long DateTimeToTimestamp(DateTime time)
        {
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
