/*
 * Mutable record of one caught exception: when it happened, its key, message, source and stack
 * trace.
 */
using System;
using CrashReporter.ErrorWS;

namespace CrashReporter
{
public interface IExceptionItem
{
DateTime Date { get; set; }
string Key { get; set; }
string Message { get; set; }
string Source { get; set; }
string Stacktrace { get; set; }
}
}
