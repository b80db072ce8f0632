namespace Ixvirio.Source.Android.Source.Service.Interface {
    /// <summary>
    /// Requests and applies PIN-based recovery.
    /// </summary>
    public interface IPinService {
        /// <summary>
        /// Sends a request for a mail containing a pin.
        /// </summary>
        /// <param name="userId">Id of the user</param>
        /// <param name="authToken">Authentication token</param>
        void SendRestoreRequest( int userId, string authToken );

        /// <summary>
        /// Sends a request for a mail containing a pin, and after success a reset is requested.
        /// </summary>
        /// <param name="userId">Id of the user</param>
        /// <param name="authToken">Authentication token</param>
        /// <param name="pinResetToken">Token for resetting the pin</param>
        /// <returns>True if the Restore request was successful.</returns>
        bool Restore( int userId, string authToken, string pinResetToken );
    }
}
