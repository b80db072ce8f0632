/*
 * Sends a FeedbackMessage to a remote endpoint as one GET request. The message is serialized to
 * JSON, and the bytes are Base64-encoded, URL-escaped and added as the message query parameter.
 * Send reports the outcome as a bool instead of throwing.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Newtonsoft.Json;
using System.Net;

namespace Melsalor.Feedback
{
	public class FeedbackGateway
	{
		/// <summary>
		/// Static, so every gateway instance posts to the same address.
		/// </summary>
		public static string FeedbackApi { get; set; } = "https://platform.example/Client/ReceiveFeedback";
		
		private WebClient _client;

		public FeedbackGateway(WebClient client)
		{
			if (client == null)
			{
				throw new ArgumentNullException ("client");
			}

			_client = client;
		}

		/// <summary>
		/// The JSON is Base64-encoded, not JSON-escaped; Send escapes its '+', '/' and '=' for the
		/// query string.
		/// </summary>
		private string ConvertToJsonString (FeedbackMessage message)
		{
			var serializer = new JsonSerializer();
			var bufferStream = new MemoryStream();

			using (var writer = new StreamWriter(bufferStream))
			{
				using (var jsonWriter = new JsonTextWriter(writer))
				{
					serializer.Serialize(jsonWriter, message);
					// Pushes the StreamWriter's buffer into the MemoryStream; without it ToArray
					// could see missing bytes.
					writer.Flush();

					return Convert.ToBase64String(bufferStream.ToArray());
				}
			}
		}
		
		public async Task<bool> Send(FeedbackMessage message)
		{
			try
			{
				string json = ConvertToJsonString(message);

				await _client.DownloadStringTaskAsync(
					string.Format ("{0}?message={1}", 
						FeedbackGateway.FeedbackApi,
						Uri.EscapeDataString(json))
					);

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
