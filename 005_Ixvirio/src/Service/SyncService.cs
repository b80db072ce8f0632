/*
 * Uploads locally stored records to a remote sync web service, one entity kind at a time. Callers
 * set permission settings and an auth token through the chainable setters, then call StartSync.
 * For each enabled permission group, StartSync loads every record of each kind from the context,
 * converts it to the service's matching type and sends the whole array with the user id and token.
 * Missing nullable values are mostly sent as -1 or false, and OnSyncFinished fires at the end. The
 * other public methods send single items or query the service directly.
 */
using System;
using Ixvirio.Source.Android.Source.Model;
using Ixvirio.Persistence;
using System.Collections.Generic;
using Ixvirio.Model;
using SyncWS = Ixvirio.Source.Android.SyncWS;
using System.IO;

namespace Ixvirio.Service
{
	public class SyncService : ISyncService
	{
		//-------------------------------------------------------------------
		// Members, Constructors
		//-------------------------------------------------------------------

		#region Members

		/// <summary>
		/// The application database.
		/// </summary>
		private IContext Context;

		/// <summary>
		/// Proxy to the sync web service, created in the constructor and shared by every upload and
		/// query method.
		/// </summary>
		private SyncWS.SyncService Syncer;
			/// <summary>
			/// Decides which entity groups StartSync sends; it must be set before StartSync, which
			/// otherwise throws InvalidOperationException.
			/// </summary>
			private Source.Android.Source.Model.SyncPermission _syncPermissionSettings;
		/// <summary>
		/// Passed to every service call except IsDeleted; it stays null until SetAuthToken is
		/// called.
		/// </summary>
		private string _authToken;

		#endregion Members

		//-------------------------------------------------------------------
		// Methods / Functions
		//-------------------------------------------------------------------

		#region Event Generators

		/// <summary>
		/// Generates the <see cref="OnSyncFinished"/> event.
		/// </summary>
		public event EventHandler OnSyncFinished;

		#endregion Event Generators

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncService" /> class.
		/// </summary>
		/// <param name="context">The application database.</param>
		public SyncService(IContext context)
		{
			Context = context;
			Syncer = new SyncWS.SyncService();
		}

		#endregion Constructors

		#region SyncService members

  #region Public Methods

		/// <summary>
		/// Returns this so calls can be chained, e.g.
		/// SetPermissionSettings(p).SetAuthToken(t).StartSync(id).
		/// </summary>
		public ISyncService SetPermissionSettings(Source.Android.Source.Model.SyncPermission settings)
		{
			_syncPermissionSettings = settings;
			return this;
		}

		public ISyncService SetAuthToken(string token)
		{
			_authToken = token;
			return this;
		}

		/// <summary>
		/// The parameter is object but must hold a boxed int; any other type makes the cast below
		/// throw InvalidCastException.
		/// </summary>
		public void StartSync(object idUser)
		{
			if (_syncPermissionSettings == null)
				throw new InvalidOperationException("_syncPermissionSettings need to be set!");

			int user = (int)idUser;

			// The Timeframe permission covers five uploads, sent in this order: aims, tasks,
			// barriers, timeframes, assigned tasks. Any call that throws stops the remaining
			// uploads, and OnSyncFinished is then not raised.
			if (_syncPermissionSettings.IsEnabled(PermissionType.Timeframe))
			{
				StartAimSync(user);
				StartTaskSync(user);
				StartBarrierSync(user);
				StartTimeframeSync(user);
				StartAssignedTaskSync(user);
			}

			if (_syncPermissionSettings.IsEnabled(PermissionType.Section))
				StartSectionSync(user);

			// The Evaluation permission sends evaluations first, then aim evaluations and barrier
			// evaluations.
			if (_syncPermissionSettings.IsEnabled(PermissionType.Evaluation))
			{
				StartEvaluationSync(user);
				StartAimEvaluationSync(user);
				StartBarrierEvaluationSync(user);
			}

			if (_syncPermissionSettings.IsEnabled(PermissionType.DailyEvaluation))
				StartDailyEvaluationSync(user);

			if (_syncPermissionSettings.IsEnabled (PermissionType.Questionairy))
				StartAnswerSync (user);

			// fire finish event
			if (OnSyncFinished != null)
				OnSyncFinished(this, new EventArgs());
		}

		/// <summary>
		/// Sends every aim that Context.Aim.Load returns, deleted ones included, with the Deleted
		/// flag copied; each item keeps its own IdUser rather than taking idUser.
		/// </summary>
		private void StartAimSync(int idUser)
		{
			List<SyncWS.Aim> list = new List<Ixvirio.Source.Android.SyncWS.Aim>();

			foreach (Ixvirio.Model.Aim item in Context.Aim.Load())
			{
				SyncWS.Aim newItem = new SyncWS.Aim();
				newItem.Id = item.Id;
				newItem.IdUser = item.IdUser ;
				newItem.Deleted = item.Deleted;
				newItem.Title = item.Title;
				// item.Section must be non-null, or this throws NullReferenceException and aborts
				// the sync.
				newItem.IdSection = item.Section.Id;

				list.Add(newItem);
			}

			Syncer.MatchAims(list.ToArray(), idUser, _authToken);
		}

		private void StartDailyEvaluationSync(int idUser)
		{
			List<SyncWS.DailyEvaluation> list = new List<Ixvirio.Source.Android.SyncWS.DailyEvaluation>();

			foreach (Ixvirio.Model.DailyEvaluation item in Context.DailyEvaluation.Load())
			{
				SyncWS.DailyEvaluation newItem = new SyncWS.DailyEvaluation();
				newItem.Id = item.Id;
				newItem.IdUser = item.IdUser;
				newItem.Date = item.Date;
				// Missing ratings are sent as -1; for example, a null SatisfactionBalance arrives
				// at the service as -1.
				newItem.RealizationOfSchedule = item.RealizationOfScheduling ?? -1;
				newItem.SatisfactionBalance = item.SatisfactionBalance ?? -1;
				newItem.Wellbeing = item.Wellbeeing ?? -1;

				list.Add(newItem);
			}

			Syncer.MatchDailies(list.ToArray(), idUser, _authToken);
		}

		private void StartAimEvaluationSync(int idUser)
		{
			List<Source.Android.SyncWS.AimEvaluation> list = new List<Source.Android.SyncWS.AimEvaluation>();

			foreach (Ixvirio.Model.AimEvaluation item in Context.AimEvaluation.Load())
			{
				SyncWS.AimEvaluation newItem = new SyncWS.AimEvaluation();
				newItem.Id = item.Id;
				newItem.IdUser = item.IdUser;
				newItem.Compliance = item.Compliance ?? -1;
				// Id.Value throws InvalidOperationException if the linked aim or daily evaluation
				// has no id, which stops the whole sync.
				newItem.IdAim = item.Aim.Id.Value;
				newItem.IdDaily = item.Daily.Id.Value;

				list.Add(newItem);
			}

			Syncer.MatchAimEvaluations(list.ToArray(), idUser, _authToken);
		}

		private void StartBarrierEvaluationSync(int idUser)
		{
			List<SyncWS.BarrierEvaluation> list = new List<Ixvirio.Source.Android.SyncWS.BarrierEvaluation>();

			foreach (Ixvirio.Model.BarrierEvaluation item in Context.BarrierEvaluation.Load())
			{
				SyncWS.BarrierEvaluation newItem = new SyncWS.BarrierEvaluation();
				newItem.Id = item.Id;
				newItem.IdUser = item.IdUser;
				newItem.Compliance = item.Compliance ?? -1;
				newItem.IdBarrier = item.Barrier.Id.Value;
				newItem.IdDaily = item.Daily.Id.Value;

				list.Add(newItem);
			}

			Syncer.MatchBarrierEvaluations(list.ToArray(), idUser, _authToken);
		}


		private void StartEvaluationSync(int idUser)
		{
			List<Source.Android.SyncWS.Evaluation> list = new List<Source.Android.SyncWS.Evaluation>();

			foreach (Ixvirio.Model.Evaluation item in Context.Evaluation.Load())
			{
				SyncWS.Evaluation newItem = new SyncWS.Evaluation();
				newItem.Id = item.Id;
				newItem.IdUser = item.IdUser;
				// The local Duration value is sent in the service's Deviation field.
				newItem.Deviation = item.Duration;
				newItem.IdTimeframe = item.Timeframe.Id.Value;
				newItem.IsDone = item.IsDone;
				newItem.RealisationOfBarrier = item.RealisationOfBarrierSolution ?? -1;
				newItem.SatisfyAim = item.SatisfyAim;
				newItem.Wellbeing = item.Wellbeeing;

				list.Add(newItem);
			}

			Syncer.MatchEvaluation(list.ToArray(), idUser, _authToken);
		}

		private void StartBarrierSync(int idUser)
		{
			List<SyncWS.Barrier> list = new List<Ixvirio.Source.Android.SyncWS.Barrier>();

			foreach (Ixvirio.Model.Barrier item in Context.Barrier.Load())
			{
				SyncWS.Barrier newItem = new SyncWS.Barrier();
				newItem.Id = item.Id;
				newItem.IdUser = item.IdUser;
				newItem.IdSection = item.Section.Id.Value;
				newItem.Deleted = item.Deleted;
				newItem.Text = item.Text;
				newItem.Solution = item.Solution;

				list.Add(newItem);
			}

			Syncer.MatchBarriers(list.ToArray(), idUser, _authToken);
		}

		private void StartSectionSync(int idUser)
		{
			List<SyncWS.Section> list = new List<Ixvirio.Source.Android.SyncWS.Section>();

			foreach (Ixvirio.Model.Section item in Context.Section.Load())
			{
				SyncWS.Section newItem = new SyncWS.Section();
				newItem.Id = item.Id;
				// A section with a null IdUser is sent with IdUser -1.
				newItem.IdUser = item.IdUser ?? -1;
				newItem.IdColor = item.Color.Id.Value;
				newItem.Bezeichnung = item.Bezeichnung;
				newItem.Notizen = item.Notizen;
				newItem.Deleted = item.Deleted;
				newItem.DaysPerWeek = item.DaysPerWeek;
				newItem.DefaultEvaluate = item.DefaultEvaluate;
				newItem.HoursPerDay = item.HoursPerDay;
				newItem.IsSystemSection = item.IsSystemSection;
				newItem.Remind = item.Remind;
				// For a top-level section with no parent, IdParent is left at its default value.
				if (item.Parent != null) 
					newItem.IdParent = item.Parent.Id.Value;

				list.Add(newItem);
			}

			Syncer.MatchSections(list.ToArray(), idUser, _authToken);
		}

		/// <summary>
		/// Timeframes are read with LoadTableContent instead of Load, and each one must have a
		/// Section whose Id.Value is read without a check.
		/// </summary>
		private void StartTimeframeSync(int idUser)
		{
			List<SyncWS.Timeframe> list = new List<Ixvirio.Source.Android.SyncWS.Timeframe>();

			foreach (Ixvirio.Model.Timeframe item in Context.Timeframe.LoadTableContent())
			{
				SyncWS.Timeframe newItem = new SyncWS.Timeframe();
				newItem.Id = item.Id;
				newItem.IdUser = item.IdUser;
				newItem.IdRepetition = item.IdRepetition;
				newItem.Begin = item.Begin;
				newItem.End = item.End;
				// A timeframe without an aim is sent with IdAim -1; a null OriginTimeframeId also
				// becomes -1, and a null Evaluate becomes false.
				newItem.IdAim = item.Aim == null ? -1 : item.Aim.Id.Value;
				newItem.Title = item.Title;
				newItem.IdSection = item.Section.Id.Value;
				newItem.IsDeleted = item.IsDeleted;
				newItem.OriginTimeframeId = item.OriginTimeframeId ?? -1;
				newItem.Evaluate = item.Evaluate ?? false;
				newItem.Master = item.Master;

				list.Add(newItem);
			}

			Syncer.MatchTimeframes(list.ToArray(), idUser, _authToken);
		}

		/// <summary>
		/// Sort, Notice, Recurring and IsInUse are copied as stored; the Section must be set and
		/// have an id.
		/// </summary>
		private void StartTaskSync(int idUser)
		{
			List<SyncWS.Task> list = new List<Ixvirio.Source.Android.SyncWS.Task>();

			foreach (Ixvirio.Model.Task item in Context.Task.Load())
			{
				SyncWS.Task newItem = new SyncWS.Task();
				newItem.Id = item.Id;
				newItem.IdUser = item.IdUser;
				newItem.IdSection = item.Section.Id.Value;
				newItem.Sort = item.Sort;
				newItem.Text = item.Text;
				newItem.Notice = item.Notice;
				newItem.Recurring = item.Recurring;
				newItem.IsInUse = item.IsInUse;
				newItem.Deleted = item.Deleted;

				list.Add(newItem);
			}

			Syncer.MatchTasks(list.ToArray(), idUser, _authToken);
		}

		private void StartAssignedTaskSync(int idUser)
		{
			List<SyncWS.AssignedTask> list = new List<Ixvirio.Source.Android.SyncWS.AssignedTask>();

			foreach (Ixvirio.Model.AssignedTask item in Context.AssignedTask.Load())
			{
				SyncWS.AssignedTask newItem = new SyncWS.AssignedTask();
				newItem.Id = item.Id;
				// IdUser.Value throws InvalidOperationException for an assignment with no user,
				// unlike sections, where a missing user becomes -1.
				newItem.IdUser = item.IdUser.Value;
				newItem.IdTimeframe = item.IdTimeframe;
				newItem.IdTask = item.Task.Id.Value;
				newItem.Sort = item.Sort;
				newItem.Begin = item.Begin;
				newItem.RealStart = item.RealStart;
				newItem.RealEnd = item.RealEnd;
				newItem.DonePercent = item.DonePercent;

				list.Add(newItem);
			}

			Syncer.MatchAssignedTasks(list.ToArray(), idUser, _authToken);
		}

		/// <summary>
		/// Each answer references its question through Question.Id, so item.Question must be
		/// non-null.
		/// </summary>
		private void StartAnswerSync(int idUser)
		{
			List<SyncWS.Answer> list = new List<Ixvirio.Source.Android.SyncWS.Answer>();

			foreach (Ixvirio.Model.Answer item in Context.Answer.Load())
			{
				SyncWS.Answer newItem = new SyncWS.Answer();
				newItem.Id = item.Id;
				newItem.IdUser = item.IdUser;
				newItem.QuestionId = item.Question.Id;
				newItem.Created = item.Created;
				newItem.AnswerText = item.AnswerText;
				newItem.AnswerNum = item.AnswerNum;

				list.Add(newItem);
			}

			Syncer.MatchAnswers(list.ToArray(), idUser, _authToken);
		}

		/// <summary>
		/// Sends one SocioData record as a one-element array; it does not read the permission
		/// settings, so it can run before SetPermissionSettings.
		/// </summary>
		public void StartSyncSocioData(int idUser, SocioData item)
		{
			SyncWS.SocioData newItem = new Ixvirio.Source.Android.SyncWS.SocioData();
			newItem.Age = item.Age;
			newItem.GraduationId = item.GraduationId;
			newItem.SmartphoneAppUsage = item.SmartphoneAppUsage;
			newItem.SmartphoneUsageAtWork = item.SmartphoneUsageAtWork;
			newItem.SmartphoneUsageHours = item.SmartphoneUsageHours;

			Syncer.MatchSocioData(new SyncWS.SocioData[] { newItem }, idUser, _authToken);
		}

		/// <summary>
		/// Asks the service whether the user is marked deleted; this call sends no auth token.
		/// </summary>
		public bool IsDeleted(int idUser)
		{
			return Syncer.IsDeleted(idUser);
		}

		/// <summary>
		/// Returns true when the service reports the given local version as not valid for this
		/// user; for example, ValidVersion returning false gives true.
		/// </summary>
		public bool MustRestoreBackup(int idUser, long version)
		{
			return !Syncer.ValidVersion(idUser, _authToken, version);
		}

		/// <summary>
		/// Returns the whole file as text, or an empty string when the file does not exist.
		/// </summary>
		private string GetFileContent(string fileName)
		{

			if (File.Exists(fileName))
			{
				StreamReader stream = new StreamReader(fileName);
				string content = stream.ReadToEnd();
				stream.Close();
				return content;
			}

			return string.Empty;
		}

		/// <summary>
		/// Copies three device fields into the service type; stats.UserId must have a value, or
		/// .Value throws InvalidOperationException.
		/// </summary>
		public void SendHardwareStats(HardwareStats stats)
		{
			var newItem = new Ixvirio.Source.Android.SyncWS.HardwareStats()
			{
				AndroidVersion = stats.AndroidVersion,
				DeviceName = stats.DeviceName,
				UserId = stats.UserId
			};
			this.Syncer.SendHardwareStats(newItem, stats.UserId.Value, this._authToken);
		}

		#endregion Public Methods

		#endregion SyncService members
	}
}
