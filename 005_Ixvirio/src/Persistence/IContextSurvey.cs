/*
 * Stores surveys and tracks survey timing: the last survey time can be read and set, and all
 * survey dates listed.
 */
namespace Ixvirio.Persistence {
    using System;
    using System.Collections.Generic;
    using Ixvirio.Model;

    public interface IContextSurvey {
        IEnumerable<Survey> Load();

        Survey Load(int id);

        Survey Save(Survey item);

        DateTime GetLastSurveyTime();

        IEnumerable<DateTime> GetAllSurveyDates();

    
        void SetLastSurveyTime(DateTime date);

        void DeleteAll();
    }
}
