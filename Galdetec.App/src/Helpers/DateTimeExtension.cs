/*
 * Yields each calendar date from one day through another, both inclusive, stepping by period days,
 * with times dropped.
 */
using System;
using System.Collections.Generic;

namespace Galdetec.App.Helpers
{
    public static class DateTimeExtension
    {
        public static IEnumerable<DateTime> EachDayUntil(this DateTime from, DateTime thru, int period = 1)
        {
            for (var day = from.Date; day.Date <= thru.Date; day = day.AddDays(period))
            {
                yield return day;
            }
        }
    }
}
