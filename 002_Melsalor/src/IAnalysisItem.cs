/*
 * A value for a Section on a date, tagged by AnalysisItemType as daily, weekly or monthly.
 */
using Ixvirio.Model;
using System;

namespace Melsalor
{
    public enum AnalysisItemType { Daily, Weekly, Monthly }

    public interface IAnalysisItem
    {
        int Id { get; }

        AnalysisItemType Type { get; set; }

        Section Section { get; set; }

        DateTime Date { get; set; }

        int Value { get; set; }
    }
}
