using System.Collections.Generic;
using Ixvirio.Model;

namespace Ixvirio.Persistence
{
    /// <summary>
    /// Provides access to timeframe templates for specific times
    /// </summary>
    public interface ITimeframeTemplateProvider : ITimeframeTemplateSyncProvider
    {
        /// <summary>
        /// Load a specific template
        /// </summary>
        /// <param name="id">The id of the template to load</param>
        TimeframeTemplate Load(int id);

        /// <summary>
        /// Get all available templates
        /// </summary>
        IEnumerable<TimeframeTemplate> Load();

        /// <summary>
        /// Get all templates of a specific week template
        /// </summary>
        /// <param name="template">The week template of the templates to load</param>
        IEnumerable<TimeframeTemplate> Load( WeekTemplate template );

        /// <summary>
        /// Get all templates of a specific week template
        /// </summary>
        /// <param name="template">The week template of the templates to load</param>
        /// <param name="date">The date of the templates to load</param>
        IEnumerable<TimeframeTemplate> Load( WeekTemplate template, System.DateTime date );

        /// <summary>
        /// Delete a TimeframeTemplate item.
        /// </summary>
        /// <param name="id">Id of the specific item</param>
        void Delete( int id );


        /// <summary>
        /// Delete a TimeframeTemplate item.
        /// </summary>
        /// <param name="item">Specific item</param>
        void Delete( TimeframeTemplate item );
    }
}
