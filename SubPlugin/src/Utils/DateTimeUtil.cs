using System;

namespace SubPlugin.Utils
{
    /// Работа с датой
    public static class DateTimeUtil
    {
        /// Получить время и дату в таймзоне UTC по unix timestamp
        public static DateTime? GetDateTimeFromTimestampUniversalUtc(long? seconds)
        {
            if (!seconds.HasValue)
                return null;
            return GetDateTimeFromTimestampUniversalUtc(seconds.Value);
        }

        /// Получить время и дату в таймзоне UTC по unix timestamp
        public static DateTime GetDateTimeFromTimestampUniversalUtc(long seconds)
        {
            // The result is the UTC wall-clock value but labelled Local, so later ToUniversalTime
            // or ToLocalTime calls shift it by the machine's offset.
            return DateTime.SpecifyKind(DateTimeOffset.FromUnixTimeSeconds(seconds).DateTime, DateTimeKind.Local);
        }

        /// Получить секунды таймстемпа по дате и времени UTC
        public static long? GetSecondsFromDateTime(DateTime? dateTime)
        {
            return dateTime.HasValue ? GetSecondsFromDateTime(dateTime.Value) : (long?)null;
        }

        /// Получить секунды таймстемпа по дате и времени UTC
        public static long GetSecondsFromDateTime(DateTime dateTime)
        {
            // The input is treated as UTC whatever its Kind, so a local time is not converted
            // first; 1970-01-01 00:01:00 gives 60.
            return new DateTimeOffset(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc)).ToUnixTimeSeconds();
        }

        public static string GetCurrentTimeZoneOffsetString()
        {
            var offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
            // hh drops the sign of a TimeSpan, so it is prefixed by hand; an offset of -3:30 gives
            // "-03:30" and +3 hours gives "+03:00".
            return (offset >= TimeSpan.Zero ? "+" : "-") + offset.ToString(@"hh\:mm");
        }
    }
}
