/*
 * Builds four starter sections, "Arbeit", "Sport & Entspannung", "Partnerschaft" and "Familie",
 * with colour ids 1 to 4, each evaluated and reminded by default. CreateDefaultSections saves them
 * only when the section store holds none.
 */
using Ixvirio.Model;
using Ixvirio.Persistence;
using System.Collections.Generic;
using System.Linq;

namespace Melsalor.Default
{
    public class DefaultSections
    {
        ICollection<Section> _defaultSections;

        public DefaultSections()
        {
            _defaultSections = new List<Section>();

            Add("Arbeit", new Color(1));
            Add("Sport & Entspannung", new Color(2));
            Add("Partnerschaft", new Color(3));
            Add("Familie", new Color(4));
        }

        void Add(string name, Color color)
        {
            // Sections are created in memory; nothing is stored until CreateDefaultSections saves
            // them.
            var section = Core.Context.Section.New();
            section.Bezeichnung = name;
            // The Color passed in only carries an id; the colour actually assigned is loaded by
            // that id.
            section.Color = Core.Context.Color.Load(color.Id.Value);
            section.DefaultEvaluate = true;
            section.Remind = true;
            _defaultSections.Add(section);
        }

        public IEnumerable<Section> GetDefaultSections()
        {
            return _defaultSections;
        }

        public static void CreateDefaultSections(IContextSection context)
        {
            // If any section exists, nothing is added, so repeated calls never create duplicates.
            if (context.Any())
                return;
            var sections = new DefaultSections().GetDefaultSections();
            foreach (var section in sections)
                context.Save(section);
        }
    }
}
