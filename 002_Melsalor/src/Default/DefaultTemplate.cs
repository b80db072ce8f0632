/*
 * Loads week template 13, saves its first timeframe template, then reloads the week template and
 * sets its Version two days back in memory.
 */
using Ixvirio.Model;
using System;
using System.Linq;

namespace Melsalor.Default
{
    public static class DefaultTemplate
    {
        public static void InitDefaultTemplate()
        {
            WeekTemplate defaultTemplate = Core.Context.WeekTemplate.Load(13);
            // First throws if the week template has no timeframe templates.
            var timeframeToActivate = defaultTemplate.TimeframeTemplates.First();
            Core.Context.TimeframeTemplate.Save(timeframeToActivate);

            defaultTemplate = Core.Context.WeekTemplate.Load(13);
            var templates = defaultTemplate.TimeframeTemplates;
            defaultTemplate.Version = DateTime.Now.AddDays(-2);
            var activeTemplates = defaultTemplate.TimeframeTemplates;
        }
    }
}
