using System;

namespace Melsalor.Utils
{
    public static class DateUtil
    {
        /// <summary>
        /// The given weekday of the week (Monday to Sunday) that holds reference, at midnight. For
        /// example, Wednesday 2024-04-03 and Sunday give 2024-04-07; with Monday they give
        /// 2024-04-01.
        /// </summary>
        public static DateTime GetDayDate(DateTime reference, DayOfWeek day)
        {
            // Monday is 0 and Sunday 6 in the week the screens show.
            int referenceIndex = ((int)reference.DayOfWeek + 6) % 7;
            int dayIndex = ((int)day + 6) % 7;

            return reference.Date.AddDays(dayIndex - referenceIndex);
        }
    }
}
