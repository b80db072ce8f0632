/*
 * Holds process-wide static state: a shared context and service, plus a table the static
 * constructor fills once to map nine activity types to integer codes.
 */
namespace Melsalor
{
    using System;
    using System.Collections.Generic;

    using Activities;

    using Ixvirio.Persistence;
    using Ixvirio.Service;

    public class Core
    {
        public static IContext Context;
        public static IService Service;
        public static Dictionary<Type, int> Sources;

        static Core()
        {
            // Codes run from 0 to 8 in listing order, so TimeframeEvaluation maps to 6; indexing
            // with an unlisted type throws KeyNotFoundException.
            Sources = new Dictionary<Type, int>
            {
                {typeof(TaskEdit), 0},
                {typeof(AimEdit), 1},
                {typeof(BarrierEdit), 2},
                {typeof(TimeframeEdit), 3},
                {typeof(Todo), 4},
                {typeof(CalendarActivity), 5},
                {typeof(TimeframeEvaluation), 6},
                {typeof(TimeframeTemplateEdit), 7},
                {typeof(TemplateActivity), 8}
            };
        }

        public Core()
        {
        }
    }
}
