/*
 * Schedules surveys every 14 days from an initial date. GetCurrentDateForSurvey maps any date to
 * its nearest due date. CanDoSurvey allows a window around that date. HasSurveyDone checks whether
 * any stored survey falls on the same due date. IsSurveyAvailable works differently: it counts
 * days from the last survey to today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;

namespace Melsalor.Services
{
    public class DepressionService
    {
        public const int SurveyIntervalDays = 14;

        private readonly DateTime _initDateTime;

        public DepressionService(DateTime initDateTime)
        {
            _initDateTime = initDateTime.Date;
        }

        public bool CanDoSurvey(DateTime date)
        {
            var currentDateForSurvey = GetCurrentDateForSurvey(date);
            if (currentDateForSurvey == null)
            {
                return false;
            }

            // The window runs from 2 days before to 4 days after the due date. The date is not
            // truncated and the days are rounded. For example, due Jan 15 with Jan 13 gives -2 and
            // is allowed, while Jan 19 13:00 gives 4.54, rounds to 5, and is refused.
            var offsetToCurrent = Convert.ToInt32((date - currentDateForSurvey.Value).TotalDays);

            return offsetToCurrent >= -2 && offsetToCurrent <= 4;
        }

        public bool HasSurveyDone(DateTime date)
        {
            var current = GetCurrentDateForSurvey(date);
            if (current == null)
            {
                return false;
            }

            var availableSurveyData = Core.Context.Survey.GetAllSurveyDates().ToList();
            if (availableSurveyData.Count == 0)
            {
                return false;
            }

            // A stored survey counts when it maps to the same due date as the given date.
            return availableSurveyData.Any(x =>
            {
                var surveyDate = GetCurrentDateForSurvey(x.Date);
                var compareDate = current.Value.Date;
                if (!surveyDate.HasValue)
                {
                    return false;
                }

                return surveyDate.GetValueOrDefault() == compareDate;
            });
        }

        /// <summary>
        /// Returns the due date nearest to date. Example: with init Jan 1 and date Jan 20, the
        /// offset is 19 and the interval offset 5. The candidates are Jan 15 (5 days away) and Jan
        /// 29 (9 days away), so Jan 15 is picked. Ties go to the later date.
        /// </summary>
        public DateTime? GetCurrentDateForSurvey(DateTime date)
        {
            date = date.Date;
            // Dates before the initial date have no due date.
            if (date < _initDateTime)
            {
                return null;
            }

            var offset = Convert.ToInt32((date - _initDateTime).TotalDays);
            var currentOffsetIntoInterval = (offset % SurveyIntervalDays);  
            // The two candidates are the due date on or before date and the one 14 days after it.
            var dates = new[] { date.AddDays(-currentOffsetIntoInterval), date.AddDays(-currentOffsetIntoInterval).AddDays(SurveyIntervalDays) };
            var distances = dates.Select(x => Convert.ToInt32(Math.Abs((date - x.Date).TotalDays))).ToArray();

            return distances[0] < distances[1] ? dates[0] : dates[1];
        }

        public bool IsSurveyAvailable(DateTime lastSurveyDateTime)
        {
            var totalDays = (DateTime.Today - lastSurveyDateTime.Date).TotalDays;
            // Measured against today rather than a passed date. A survey exactly 14 days ago gives
            // true.
            return totalDays >= SurveyIntervalDays;
        }
    }
}
