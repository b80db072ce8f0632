/*
 * Displays a text message through a single method that returns nothing.
 */
namespace CrashReporter
{
public interface INotifier
{
void ShowText(string msg);
}
}
