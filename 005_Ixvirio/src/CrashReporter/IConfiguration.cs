/*
 * Supplies the exception log string that an exception service is given when saving.
 */
namespace CrashReporter
{
public interface IConfiguration
{
string ExceptionLog
{
get;
}
}
}
