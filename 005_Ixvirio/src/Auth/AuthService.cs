using System;
using System.Net;

namespace Ixvirio.Auth
{
	/// <summary>
	/// Asks the coaching platform about the auth token of a user and has it issue one.
	/// </summary>
	public class AuthService
	{
		/// <summary>
		/// Address of the platform's client interface. Runs and tests set it to point at another
		/// server.
		/// </summary>
		public static string DefaultUrl { get; set; } = "https://coaching.example/Client";

		/// <summary>
		/// True when the platform answers "true", that is, it holds a token for the user. Network
		/// errors are thrown to the caller.
		/// </summary>
		public bool HasAuthToken(int userId)
		{
			using (var client = new WebClient())
			{
				return client.DownloadString($"{DefaultUrl}/HasAuthToken/{userId}").Trim() == "true";
			}
		}

		/// <summary>
		/// Has the platform issue a token for the user and returns it.
		/// </summary>
		public string CreateAuthToken(int userId)
		{
			using (var client = new WebClient())
			{
				return client.DownloadString($"{DefaultUrl}/CreateAuthToken/{userId}").Trim();
			}
		}
	}
}
