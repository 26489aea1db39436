using System;

namespace Utils
{
    public static class TimeUtil
    {
        public static int GetCurentUnixTimeStamp()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Whether `now` falls on a later local calendar day than `then`.
        /// </summary>
        public static bool IsLater(int now, int then)
        {
            return UnixTimeStampToDateTime(now).Date > UnixTimeStampToDateTime(then).Date;
        }

        public static DateTime UnixTimeStampToDateTime(int timeStamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(timeStamp).LocalDateTime;
        }
    }
}
