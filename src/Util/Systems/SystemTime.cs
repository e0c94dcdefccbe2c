/*
 * Gives clock readings in seconds and converts between local DateTime values and millisecond
 * counts since 1970. SystemTime reads the tick count of the current local time. DateTime measures
 * from the epoch shifted into the local zone, so its numbers follow local time rather than UTC.
 */
using System;
namespace Util.Systems
{
    /// <summary>
    /// 系统时间
    /// </summary>
    public static class SystemTime
    {
        /// <summary>
        /// 当前时间（以秒为单位）
        /// </summary>
        /// <value>The time.</value>
        public static  double time
        {
            get
            {
                // One tick is 100 ns, so multiplying by 1e-7 gives seconds since year 1. Changing
                // the system clock shifts this value.
                return System.DateTime.Now.Ticks * 1e-7;
            }
        }
        /// <summary>
        /// 当前时间-游戏启动时间（以秒为单位）
        /// </summary>
        /// <value>The time since launch.</value>
        public static double timeSinceLaunch
        {
            get
            {
                return time - _timeAtLaunch;
            }
        }
        /// <summary>
        /// Set once when the class initialises, and timeSinceLaunch measures from that moment.
        /// </summary>
        static double _timeAtLaunch = SystemTime.time;        
    }
    /// <summary>
    /// 计算相关的时间
    /// </summary>
    public static class DateTime
    {
        /// <summary>
        /// 将系统时间转换成毫秒级的时间数值。
        /// </summary>
        /// <param name="time">Time.</param>
        public static long DateTimeToUnixTime(System.DateTime time)
        {
            System.DateTime timeOrigin = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            TimeSpan  timeSpan = time.Subtract(timeOrigin);
            // Rounded to whole milliseconds, with halves going away from zero. For example, 1.5 ms
            // becomes 2.
            return (long)Math.Round(timeSpan.TotalMilliseconds, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// 获取当前时间的毫秒级时间数值
        /// </summary>
        public static long GetUnixTimeFromNow()
        {
            return DateTimeToUnixTime(System.DateTime.Now);
        }

        /// <summary>
        /// 将毫秒级时间数值转换成系统时间
        /// </summary>
        /// <param name="timeStamp">Time stamp.</param>
        public static System.DateTime UnixTimeToDateTime(long timeStamp)
        {
            System.DateTime timeOrigin = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            // Appending four zeros multiplies by 10000, which turns milliseconds into ticks. For
            // example, 1500 becomes 15000000 ticks, which is 1.5 s.
            TimeSpan toNow = new TimeSpan(long.Parse(timeStamp + "0000"));//加上时间差距  
            return timeOrigin.Add(toNow);
        }
    }
}
