/*
 * Converts between DateTime and seconds or milliseconds since the Unix epoch, with the epoch
 * shifted into the local time zone, so input values are treated as local time.
 */
using System;

namespace Script.Core.Utils.Extend
{
public static class TimeDateExp
{
  public static long ToTimeStamp(this DateTime dateTime)
  {
    DateTime startTime = TimeZoneInfo.ConvertTime(DateTime.UnixEpoch, TimeZoneInfo.Local);
    return Convert.ToInt64((dateTime- startTime).TotalSeconds);
  }
  public static long ToTimeStamp13(this DateTime dateTime)
  {
    DateTime startTime = TimeZoneInfo.ConvertTime(DateTime.UnixEpoch, TimeZoneInfo.Local);
    return Convert.ToInt64((dateTime - startTime).TotalMilliseconds);
  }

  public static DateTime GetDateTime13(this  long timestamp)
  {
    DateTime startTime = TimeZoneInfo.ConvertTime(DateTime.UnixEpoch, TimeZoneInfo.Local);
    // Appending four zeros multiplies by 10,000, which turns milliseconds into 100-nanosecond
    // ticks: 1500 becomes 15000000 ticks, or 1.5 seconds.
    var timestampNew = long.Parse(timestamp + "0000");
    var toNow = new TimeSpan(timestampNew);
    return startTime.Add(toNow);
  }
}
}
