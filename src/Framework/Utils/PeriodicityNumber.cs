/*
 * Adds a stored calendar date to the hash-checked int, for counters that reset once a day. The
 * date is saved as a short date string and parsed back, so it stands for midnight of the day it
 * was set. CheckTime with a value resets the count on first use or once at least a day has passed
 * since that midnight. The one-argument CheckTime only reports the whole days passed and moves the
 * date.
 */
using System;
using FJson.Core;

namespace Framework.Utils
{
    [FSerializeBaseClass]
    public class PeriodicityNumber : ENumber
    {
        [FSerialize] private string _lastTimeStr;

        public DateTime LastTime
        {
            get
            {
                // With no stored date this reports today, while IsToday reports false.
                if (_lastTimeStr == null) return DateTime.Today;
                return DateTime.Parse(_lastTimeStr);
            }
        }

        public PeriodicityNumber()
        {
        }

        public PeriodicityNumber(int value = 0) : base(value)
        {
        }

        public bool IsToday(DateTime systemTime)
        {
            if (!string.IsNullOrEmpty(_lastTimeStr))
            {
                var lastTime = DateTime.Parse(_lastTimeStr);
                return lastTime.Year == systemTime.Year
                       && lastTime.Day == systemTime.Day
                       && lastTime.Month == systemTime.Month;
            }

            return false;
        }

        public bool CheckTime(DateTime systemTime, int periodicityValue)
        {
            if (!string.IsNullOrEmpty(_lastTimeStr))
            {
                var lastTime = DateTime.Parse(_lastTimeStr);
                // Measured from the stored midnight: a call at 09:00 the next day gives 33 hours,
                // or 1.375 days, and resets; a call at 23:00 the same day gives 23 hours and does
                // not.
                var elapsed = systemTime - lastTime;
                if (elapsed.TotalDays >= 1) //一天已过
                {
                    _lastTimeStr = systemTime.ToShortDateString();
                    Write(periodicityValue);
                    return true;
                }
            }
            else
            {
                _lastTimeStr = systemTime.ToShortDateString();
                Write(periodicityValue);
                return true;
            }

            return false;
        }
        
        public int CheckTime(DateTime systemTime)
        {
            if (!string.IsNullOrEmpty(_lastTimeStr))
            {
                var lastTime = DateTime.Parse(_lastTimeStr);
                var elapsed = systemTime - lastTime;
                if (elapsed.TotalDays >= 1) //一天已过
                {
                    _lastTimeStr = systemTime.ToShortDateString();
                    // Partial days are truncated, so 2.9 days returns 2; the stored count is left
                    // unchanged.
                    return (int)elapsed.TotalDays;
                }
            }
            else
            {
                _lastTimeStr = systemTime.ToShortDateString();
                return 0;
            }

            return 0;
        }
    }
}
