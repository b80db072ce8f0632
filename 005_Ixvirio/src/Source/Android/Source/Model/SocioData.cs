namespace Ixvirio.Source.Android.Source.Model
{
	/// <summary>
	/// Class for storing all socio demographic data
	/// </summary>
	public class SocioData
	{
		/// <summary>
		/// Id of the user
		/// </summary>
		/// <value>The user id.</value>
		public int IdUser
		{
			// Each SocioData record is tied to one user through this id.
			get;
			set;
		}

		/// <summary>
		/// Age of the user 
		/// </summary>
		/// <value>The age.</value>
		public int Age
		{
			get;
			set;
		}

		/// <summary>
		/// Graduation of the user
		/// </summary>
		/// <value>The graduation id.</value>
		public int GraduationId
		{
			get;
			set;
		}

		/// <summary>
		/// Smartphone usage in minutes
		/// </summary>
		/// <value>The smartphone usage hours.</value>
		public int SmartphoneUsageHours
		{
			get;
			set;
		}

		/// <summary>
		/// Bitflags of all apps, which are currently installed
		/// and are used at least once a week
		/// </summary>
		/// <value>The smartphone app usage.</value>
		public int SmartphoneAppUsage
		{
			// Each SmartphoneAppFlags value is one bit, so several apps fit in this single int.
			// For example, flags 1 and 4 give the stored value 5.
			get;
			set;
		}

		/// <summary>
		/// Indicates if the smartphone is uses at work
		/// </summary>
		/// <value><c>true</c> if smartphone usage at work; otherwise, <c>false</c>.</value>
		public bool SmartphoneUsageAtWork
		{
			get;
			set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Source.Android.Source.Model.SocioData"/> class.
		/// </summary>
		public SocioData()
		{
		}

		/// <summary>
		/// Determines whether the specified <paramref name="app"/> is usage by the user.
		/// </summary>
		/// <returns>true if app is used, otherwise false.</returns>
		/// <param name="app">app to check.</param>
		public bool IsUsingApp(SmartphoneAppFlags app)
		{
			// A flag that combines several bits counts as used if any one of those bits is set.
			return ((SmartphoneAppUsage & (int) app) != 0);
		}

		/// <summary>
		/// Adds an app to SmartphoneAppUsage
		/// </summary>
		/// <param name="app">app to add.</param>
		public void AddApp(SmartphoneAppFlags app)
		{
			// Adding an app that is already set changes nothing.
			SmartphoneAppUsage |= ((int) app);
		}

		/// <summary>
		/// Removes an app from SmartphoneAppUsage
		/// </summary>
		/// <param name="app">app to remove</param>
		public void RemoveApp(SmartphoneAppFlags app)
		{
			// Only the app's own bits are cleared, and all other apps stay as they were. Removing
			// an app that is not set is harmless.
			SmartphoneAppUsage &= ~((int) app);
		}
	}
}
