namespace Ixvirio.Source.Android.Source.Model
{
	/// <summary>
	/// Places additional hardware statistics, which we are gathering during the study,
	/// besides survey data. The additional statistics are mainly the device
	/// model name and android version, both are provided by Google with the SDK, so no
	/// user interaction is required for gathering these statistics.
	/// </summary>
	public class HardwareStats
	{
		/// <summary>
		/// User Id
		/// </summary>
		/// <value>The user id.</value>
		public int? UserId
		{
			// Nullable, so the statistics can be gathered before a user id is known.
			get;
			set;
		}

		/// <summary>
		/// Device Name, which is available through:
		/// global::Android.OS.Build.MODEL
		/// </summary>
		/// <value>The name of the device.</value>
		public string DeviceName
		{
			// Both strings come from the platform as they are, without any checking, so they may
			// be null.
			get;
			set;
		}

		/// <summary>
		/// Android Version, which is available through:
		/// global::Android.OS.Version.Release
		/// </summary>
		/// <value>The android version.</value>
		public string AndroidVersion
		{
			get;
			set;
		}
	}
}
