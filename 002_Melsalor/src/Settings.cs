using Android.Content;
using Android.Preferences;
using Melsalor.Help;
using Ixvirio.Source.Android.Source.Model;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Melsalor
{
	/// <summary>
	/// Class for handling preferences
	/// </summary>
	public class Settings : Java.Lang.Object, ISharedPreferencesOnSharedPreferenceChangeListener
	{
		/// <summary>
		/// Shared preferences instance
		/// </summary>
		private ISharedPreferences SharedPreferences;

		/// <summary>
		/// Besides the per-key events below, this event fires for every preference change.
		/// </summary>
		public event preferenceChanged OnPreferenceChanged;
		public event reminderTimeChanged OnReminderTimeChanged;
		public event weeklyTimeChanged OnWeeklyTimeChanged;
		public event dailyTimeChanged OnDailyTimeChanged;
		public event clickCaptureData OnClickCaptureData;
		public event startDataSync OnStartDataSync;

		#region preferences
        public string LoginCode
        {
	        get
	        {
		        // Absent keys fall back to an empty string.
		        return SharedPreferences.GetString("LoginCode", String.Empty);
	        }
	        set
	        {
		        SharedPreferences.Edit()
			        .PutString("LoginCode", value)
			        .Apply();
	        }
        }
        
        public SyncPermission SyncSettings
        {
	        get
	        {
		        // The permission flags are stored as a decimal string of an unsigned integer and
		        // default to "0". A stored value that is not a valid UInt32 makes this getter
		        // throw.
		        return new SyncPermission(
			        Convert.ToUInt32(SharedPreferences.GetString("SyncPermissionSettings", "0")));
	        }
	        set
	        {
		        SharedPreferences.Edit()
			        .PutString("SyncPermissionSettings", value.GetFlags().ToString())
			        .Apply();
	        }
        }
        
        public long LastBackup
        {
	        get
	        {
		        return SharedPreferences.GetLong("LastBackup", DateTime.MinValue.Ticks);
	        }
	        set
	        {
		        SharedPreferences.Edit()
			        .PutLong("LastBackup", value)
			        .Apply();
	        }
        }

        public GuidanceService GuidanceState
        {
	        get
	        {
		        // Shown guidances are stored as a comma-separated list of integer enum values, for
		        // example "0,3,5". An empty string means none have been shown.
		        string state = SharedPreferences.GetString("GuidanceState", "");
		        List<Guidance> usedGuidances = new List<Guidance>();

		        if (!string.IsNullOrEmpty(state))
		        {
			        var list = state.Split(',');
			        foreach (var item in list)
			        {
				        usedGuidances.Add((Guidance)System.Convert.ToInt32(item));
			        }
		        }

		        return new GuidanceService(usedGuidances);
	        }
	        set
	        {
		        SharedPreferences.Edit()
			        .PutString("GuidanceState", string.Join(",", value
				        .GetUsedGuidances()
				        .Select(x => ((int)x).ToString())))
			        .Apply();
	        }
        }

        public long BackupVersion
        {
	        get
	        {
		        return SharedPreferences.GetLong("BackupVersion", DateTime.MinValue.Ticks);
	        }
	        set
	        {
		        SharedPreferences.Edit()
			        .PutLong("BackupVersion", value)
			        .Apply();
	        }
        }

        /// <summary>
        /// Gets the PIN
        /// </summary>
        public string PIN
        {
	        get
	        {
		        return SharedPreferences.GetString("PIN", String.Empty);
	        }
	        set
	        {
		        SharedPreferences.Edit()
			        .PutString("PIN", value)
			        .Apply();
	        }
        }
        
        public string AuthToken
        {
	        get
	        {
		        return SharedPreferences.GetString("AuthToken", String.Empty);
	        }
	        set
	        {
		        SharedPreferences.Edit()
			        .PutString("AuthToken", value)
			        .Apply();
	        }
        }

        /// <summary>
        /// A fixed interval of one minute, not stored in preferences.
        /// </summary>
        public TimeSpan SurveyDialogNotificationInterval => new TimeSpan(0, 1, 0);
        
        public DateTime LastSurveyDialogDateTime
        {
	        get
	        {
		        var dt = SharedPreferences.GetLong("LastSurveyDialogDateTime", 0);

		        // When no timestamp is stored, 0 is written back and DateTime ticks 0 is returned,
		        // which is DateTime.MinValue.
		        var newEntry = dt <= 0;
		        if (newEntry)
		        {
			        SharedPreferences.Edit()
				        .PutLong("LastSurveyDialogDateTime", dt)
				        .Apply();
		        }

		        return new DateTime(dt);
	        }
	        set
	        {
		        SharedPreferences.Edit()
			        .PutLong("LastSurveyDialogDateTime", value.Ticks)
			        .Apply();
	        }
        }

		/// <summary>
		/// Gets a value indicating whether this instance has PIN
		/// </summary>
		/// <value><c>true</c> if this instance has PIN; otherwise, <c>false</c>.</value>
		public bool HasPIN
		{
			get
			{
				return !string.IsNullOrEmpty(PIN);
			}
		}

		/// <summary>
		/// Gets the initialize timestamp.
		/// </summary>
		/// <value>The initialize timestamp.</value>
		public string InitTimestamp
		{ 
			get 
			{
				return SharedPreferences.GetString("InitTimestamp", string.Empty);            
			}
		}

		/// <summary>
		/// Gets the init TS date.
		/// </summary>
		/// <returns>The init TS date.</returns>
		/// <value>The init TS date.</value>
		public DateTime? InitDate 
		{ 
			get 
			{
				if (string.IsNullOrEmpty(InitTimestamp))
					return null;

				// InitializeTimestamp writes the sortable ISO form, which parses in any culture; a
				// timestamp written before in the culture's short date form is parsed in the
				// current culture.
				return DateTime.Parse(InitTimestamp);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is socio data submitted.
		/// </summary>
		/// <value><c>true</c> if this instance is socio data submitted; otherwise, <c>false</c>.</value>
		public bool IsSocioDataSubmitted 
		{
			get 
			{
				return SharedPreferences.GetBoolean("IsSocioDataSubmitted", false);
			}
		}

		/// <summary>
		/// Gets the user identifier.
		/// </summary>
		/// <value>The user identifier.</value>
		public int UserId
		{
			get
			{
				return SharedPreferences.GetInt("UserId", -1);            
			}
			set
			{
				SharedPreferences.Edit()
					.PutInt("UserId", value)
					.Apply();
			}
		}

		/// <summary>
		/// Gets or sets if UI should not show certain elements
		/// </summary>
		/// <value><c>true</c> if simple mode; otherwise, <c>false</c>.</value>
		public bool SimpleMode 
		{
			get
			{
				return SharedPreferences.GetBoolean("prefSimpleMode", false);            
			}
			set
			{
				SharedPreferences.Edit().PutBoolean("prefSimpleMode", value).Apply();
			}
		}

		/// <summary>
		/// Gets or sets the stop calendar display check.
		/// </summary>
		/// <value>The stop calendar display check.</value>
		public bool StopCalendarDisplayCheck 
		{
			get
			{
				return SharedPreferences.GetBoolean("prefStopCalendarDisplayCheck", false);            
			}
			set
			{
				SharedPreferences.Edit().PutBoolean("prefStopCalendarDisplayCheck", value).Apply();
			}
		}

		/// <summary>
		/// Don't show a status which indicates how much uncompletetd tasks are left
		/// </summary>
		/// <value><c>true</c> if stop show not done task overview; otherwise, <c>false</c>.</value>
		public bool StopShowNotDoneTaskCount
		{
			get
			{
				return SharedPreferences.GetBoolean("prefStopShowNotDoneTaskCount", false);
			}
			set
			{
				SharedPreferences.Edit().PutBoolean("prefStopShowNotDoneTaskCount", value).Apply();
			}
		}

		/// <summary>
		/// Get or set whether timeframe evaluation show cases were already shown
		/// </summary>
		/// <value><c>true</c> if show case timeframe evaluation was shown; otherwise, <c>false</c>.</value>
		public bool ShowCaseTimeframeEvaluationWasShown
		{
			get
			{
				return SharedPreferences.GetBoolean("prefShowCaseTimeframeEvaluationWasShown", false);            
			}
			set
			{
				SharedPreferences.Edit().PutBoolean("prefShowCaseTimeframeEvaluationWasShown", value).Apply();
			}
		}
		
		public int DefaultTimeframeDuration
		{
			get
			{
				// Default duration is 60; the unit is not fixed by this code.
				return SharedPreferences.GetInt("prefTimeframeDuration", 60);
			}
			set
			{
				SharedPreferences.Edit().PutInt("prefTimeframeDuration", value).Apply();
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is only sync with WiFi.
		/// </summary>
		/// <value><c>true</c> if this instance is only wifi sync; otherwise, <c>false</c>.</value>
		public bool OnlyWifiSync 
		{ 
			set 
			{
				SharedPreferences.Edit().PutBoolean("prefOnlyWifiSync", value).Apply();
			}
			get 
			{
				return SharedPreferences.GetBoolean("prefOnlyWifiSync", true);
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether auto synchronization is enabled
		/// </summary>
		/// <value><c>true</c> if this instance is synchronization enabled; otherwise, <c>false</c>.</value>
		public bool AutoSyncEnabled
		{
			set 
			{
				SharedPreferences.Edit().PutBoolean("prefAutoSyncEnabled", value).Apply();
			}
			get 
			{
				return SharedPreferences.GetBoolean("prefAutoSyncEnabled", true);
			}
		}

        /// <summary>
        /// Gets a value indicating whether auto backup is enabled
        /// </summary>
        /// <value><c>true</c> if auto backup is enabled; otherwise, <c>false</c>.</value>
        public bool AutoBackupEnabled
        {
            set
            {
                SharedPreferences.Edit().PutBoolean("prefAutoBackupEnabled", value).Apply();
            }
            get
            {
                return SharedPreferences.GetBoolean("prefAutoBackupEnabled", true);
            }
        }

        /// <summary>
        /// Gets or sets the default time frame reminder in minutes
        /// </summary>
        /// <value>The default time frame reminder.</value>
        public int DefaultTimeframeReminder
		{
			get
			{
				return SharedPreferences.GetInt("prefTimeframeReminder", 10);
			}
			set
			{
				SharedPreferences.Edit().PutInt("prefTimeframeReminder", value).Apply();
			}
		}

		/// <summary>
		/// Get and increment next notification identifier
		/// Only used for AlarmManager/BroadcastReceiver
		/// </summary>
		/// <value>The next notification identifier.</value>
		public int NextNotificationId
        {
			get
			{
				// The caller stores the incremented value itself; reading and writing are not
				// atomic.
				return SharedPreferences.GetInt("prefNextNotificationId", 1);
			}
			set
			{
				SharedPreferences.Edit().PutInt("prefNextNotificationId", value).Apply();
			}
        }
		
		public TimeSpan QuestionaryTime
        {
			get
			{
				// The value is stored as minutes after midnight; the default of 1230 is 20:30.
				var time = SharedPreferences.GetInt("prefQuestionaryTime", 1230);
				return new TimeSpan(0, time, 0);
			}
			set
			{
				SharedPreferences.Edit().PutInt("prefQuestionaryTime", (int)value.TotalMinutes).Apply();
			}
        }

		
		public TimeSpan DailyEvaluationTime
        {
			get
			{
				// The default of 1200 minutes is 20:00.
				var time = SharedPreferences.GetInt("prefDailyTime", 1200);
				return new TimeSpan(0, time, 0);
			}
			set
			{
				SharedPreferences.Edit().PutInt("prefDailyTime", (int)value.TotalMinutes).Apply();
			}
        }

		/// <summary>
		/// Addresses of the servers. Each defaults to the address the app was built with; runs and
		/// tests point them at another server.
		/// </summary>
		public string CoachingUrl => SharedPreferences.GetString("prefCoachingUrl", "https://coaching.example");
		public string FeedbackUrl => SharedPreferences.GetString("prefFeedbackUrl", "https://platform.example/Client/ReceiveFeedback");
		public string AudioProviderUrl => SharedPreferences.GetString("prefAudioProviderUrl", "http://media-provider.example/audio");
		public string SyncServiceUrl => SharedPreferences.GetString("prefSyncServiceUrl", "http://platform.example/SyncService.asmx");
		public string RestoreServiceUrl => SharedPreferences.GetString("prefRestoreServiceUrl", "http://platform.example/RestoreService.asmx");
		public string VersionedSyncServiceUrl => SharedPreferences.GetString("prefVersionedSyncServiceUrl", "http://platform.example/VersionedSyncService.asmx");
        #endregion

        public Settings(Context context)
		{
			SharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);
			// Registers this instance as a listener so that OnSharedPreferenceChanged raises the
			// events below.
			SharedPreferences.RegisterOnSharedPreferenceChangeListener(this);
		}

		/// <summary>
		/// Saves the socio data
		/// </summary>
		/// <param name="data">Data.</param>
		public void SaveSocioData(SocioData data)
		{
			// Each value is applied in its own edit, and the submitted flag is written last.
			SharedPreferences.Edit().PutInt("SocioData.Age", data.Age).Apply();
			SharedPreferences.Edit().PutInt("SocioData.GraduationId", data.GraduationId).Apply();
			SharedPreferences.Edit().PutInt("SocioData.SmartphoneUsageHours", data.SmartphoneUsageHours).Apply();
			SharedPreferences.Edit().PutBoolean("SocioData.SmartphoneUsageAtWork", data.SmartphoneUsageAtWork).Apply();
			SharedPreferences.Edit().PutString("SocioData.SmartphoneAppUsage", data.SmartphoneAppUsage.ToString()).Apply();

			SharedPreferences.Edit().PutBoolean("IsSocioDataSubmitted", true).Apply();
		}

		/// <summary>
		/// Sets the guidance shown.
		/// </summary>
		/// <param name="guidance">Guidance.</param>
		public void SetGuidanceShown(Guidance guidance)
		{
			GuidanceState = GuidanceState.AddGuidanceUsed(guidance);
		}

		/// <summary>
		/// Resets the guidance.
		/// </summary>
		/// <param name="guidance">Guidance.</param>
		public void ResetGuidance(Guidance guidance)
		{
			GuidanceState = GuidanceState.ResetGuidance(guidance);
		}

		/// <summary>
		/// Resets all guidances / indicated tutorial fields are not shown
		/// </summary>
		public void ResetGuides()
		{
			SharedPreferences.Edit().PutString("GuidanceState", string.Empty).Apply();
		}

		/// <summary>
		/// Gets the socio data
		/// </summary>
		/// <returns>The socio data.</returns>
		public SocioData GetSocioData()
		{
			var socio = new SocioData();
			socio.IdUser = UserId;
			socio.Age = SharedPreferences.GetInt("SocioData.Age", 0);
			socio.GraduationId = SharedPreferences.GetInt("SocioData.GraduationId", 0);
			socio.SmartphoneUsageHours = SharedPreferences.GetInt("SocioData.SmartphoneUsageHours", 0);
			socio.SmartphoneUsageAtWork = SharedPreferences.GetBoolean("SocioData.SmartphoneUsageAtWork", false);
			// The app usage value is stored as a string and parsed back to an int here.
			socio.SmartphoneAppUsage = System.Convert.ToInt32(SharedPreferences.GetString("SocioData.SmartphoneAppUsage", "0"));

			return socio;
		}

		/// <summary>
		/// Indicates whether the timestamp was initialized.
		/// </summary>
		/// <returns><c>true</c>, if init timestamp was set, <c>false</c> if not.</returns>
		public bool IsInitTimestampSet()
		{
			return !string.IsNullOrEmpty(InitTimestamp);
		}

		/// <summary>
		/// Sets the init timestamp to "now", can only be set once
		/// </summary>
		public void InitializeTimestamp()
		{
			// The timestamp is write-once; calling this method a second time throws.
			if (IsInitTimestampSet())
				throw new NotSupportedException("Timestamp is already initialized");

			SharedPreferences.Edit().PutString("InitTimestamp", DateTime.Now.Date.ToString("s")).Apply();
		}

		private const int Version105112 = 112;

		/// <summary>
		/// Determines whether a version has it's patches applied.
		/// </summary>
		/// <returns><c>true</c> if version is applied; otherwise, <c>false</c>.</returns>
		/// <param name="build">Build.</param>
		public bool IsVersionApplied(int build)
		{
			// Only build 112 is tracked; every other build reports that it has not been applied.
			return build == Version105112 && SharedPreferences.GetBoolean("VersionApplied.105112", false);
		}

		/// <summary>
		/// Sets a version as patched
		/// </summary>
		/// <param name="build">Build.</param>
		/// <param name="applied">If set to <c>true</c> applied.</param>
		public void SetVersionApplied(int build, bool applied = true)
		{
			if (build == Version105112)
				SharedPreferences.Edit().PutBoolean("VersionApplied.105112", applied).Apply();
		}

		public void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key)
		{
			// Raise global event
			OnPreferenceChanged?.Invoke(sharedPreferences, key);

			switch (key)
			{
			case "prefQuestionaryTime":
				// When the key is removed, the default here is 0 minutes rather than the getter's
				// default of 1230 (or 1200 for the daily time), so handlers can receive a
				// different value from the property.
				OnWeeklyTimeChanged?.Invoke(new TimeSpan(0, sharedPreferences.GetInt("prefQuestionaryTime", 0), 0));
				break;
			case "prefDailyTime":
				OnDailyTimeChanged?.Invoke(new TimeSpan(0, sharedPreferences.GetInt("prefDailyTime", 0), 0));
				break;
			case "prefTimeframeReminder":
				OnReminderTimeChanged?.Invoke(new TimeSpan(0, sharedPreferences.GetInt("prefTimeframeReminder", 0), 0));
				break;
			// These keys act as triggers: any change to them starts the action, whatever value is
			// stored.
			case "prefCaptureData":
				OnClickCaptureData?.Invoke(true);
				break;
			case "prefStartSync":
				OnStartDataSync?.Invoke(true);
				break;
			}
		}


		public delegate void preferenceChanged(ISharedPreferences sharedPreferences, string key);
		public delegate void reminderTimeChanged(TimeSpan @new);
		public delegate void weeklyTimeChanged(TimeSpan @new);
		public delegate void dailyTimeChanged(TimeSpan @new);
		public delegate void clickCaptureData(bool start);
		public delegate void startDataSync(bool start);

	}
}
