using Ixvirio.Source.Android.Source.Service.Interface;
using Ixvirio.Source.Android.SyncWS;

namespace Ixvirio.Source.Android.Source.Service.Implementation
{
	/// <summary>
	/// Resets the PIN through the sync web service: the server mails a reset token to the user,
	/// and the token is sent back to reset the PIN.
	/// </summary>
	public class PinService : IPinService
	{
		public void SendRestoreRequest(int userId, string authToken)
		{
			SyncService service = new SyncService();

			service.SendRestoreRequest(userId, authToken);
		}

		public bool Restore(int userId, string authToken, string pinResetToken)
		{
			SyncService service = new SyncService();

			return service.Restore(userId, authToken, pinResetToken);
		}
	}
}
