using System.Collections.Generic;
using Ixvirio.Model;

namespace Ixvirio.Persistence
{
    /// <summary>
    /// Provider for week templates
    /// </summary>
    public interface IWeekTemplateProvider
    {
        /// <summary>
        /// Get a specific week template
        /// </summary>
        WeekTemplate Load(int id);

        /// <summary>
        /// Load active template
        /// </summary>
        WeekTemplate LoadActive();

        /// <summary>
        /// Get all available week templates
        /// </summary>
        IEnumerable<WeekTemplate> Load();
    }
}
