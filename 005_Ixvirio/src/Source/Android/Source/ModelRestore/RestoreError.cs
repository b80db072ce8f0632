/*
 * Classifies restore failures as timeout, invalid data, no data or other.
 */
namespace Ixvirio.Source.Android.Source.ModelRestore {
    public enum RestoreError {
        ConnectionTimeoutError,
        InvalidDataError,
        NoDataError,
        MiscError
    }
}
