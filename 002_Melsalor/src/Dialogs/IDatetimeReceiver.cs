/*
 * Callback for a chosen date and time, tagged with the request code that asked for it.
 */
using System;

namespace Melsalor.Dialogs
{
    public interface IDatetimeReceiver
    {
        void OnValueSelected(DateTime datetime, int requestCode);
    }
}
