/*
 * Collects exceptions, either raw or as items, converts them for a SOAP error service client and
 * sends them. Send returns an int, and Save takes the log configuration.
 */
using System;
using System.Collections.Generic;
using CrashReporter.ErrorWS;

namespace CrashReporter
{
public interface IExceptionService
{
ErrorService WebReceiver { get; }
OS OperatingSystem { get; }
IEnumerable<ExceptionItem> GetConverted();
bool DEBUG_MODE { get; }

int Send();
void Clear();
void Add(Exception item);
void Add(IExceptionItem item);
void Remove(IExceptionItem item);
void Save(IConfiguration configuration);
}
}
