/*
 * Contract for parsing a duration string into an optional TimeSpan.
 */
using System;

namespace Ixvirio.Source.RFC5545.Duration
{
    public interface IItem
    {
        TimeSpan? Duration { get; }
        bool HasDuration { get; }
        void Parse(string duration);
    }
}
