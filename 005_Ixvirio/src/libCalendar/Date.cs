namespace libCalendar
{
	using System;
	using System.Threading;
	using System.Xml;

	/// <summary>
	/// One occurrence of an Entry. A moved occurrence keeps its original slot in OriginalBegin and
	/// OriginalDuration, so the entry can step on from there.
	/// </summary>
	public sealed class Date
	{
		private readonly object timerLock = new object();
		private Timer timer;
		private TimeSpan leadTime;
		private SynchronizationContext context;

		#region Events
		internal event Entry.NotificationEventHandler Notification;
		#endregion

		#region Properties

		/// <summary>
		/// Gets the entry this date belongs to.
		/// </summary>
		public Entry Entry { get; private set; }

		/// <summary>
		/// Gets or sets the begin of this date.
		/// </summary>
		public DateTime Begin { get; set; }

		/// <summary>
		/// Gets the end of this date.
		/// </summary>
		public DateTime End
		{
			get { return Begin.AddMinutes(Duration); }
		}

		/// <summary>
		/// Gets or sets the duration in minutes.
		/// </summary>
		public int Duration { get; set; }

		/// <summary>
		/// Gets or sets the begin before the date was moved.
		/// </summary>
		public DateTime OriginalBegin { get; set; }

		/// <summary>
		/// Gets or sets the duration in minutes before the date was moved.
		/// </summary>
		public int OriginalDuration { get; set; }

		/// <summary>
		/// Gets or sets whether the notification of this date has been handled.
		/// </summary>
		public bool Confirmed { get; set; }

		/// <summary>
		/// Gets or sets the lead time of the next notification; when null the entry's period is used.
		/// </summary>
		public TimeSpan? NextNotification { get; set; }

		/// <summary>
		/// True while the notification timer is running.
		/// </summary>
		public bool TimerStarted
		{
			get { return timer != null; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor for generating this object from an Xml.
		/// </summary>
		/// <param name="entry"></param>
		internal Date(Entry entry)
		{
			if (entry == null)
				throw new ArgumentNullException("entry");

			Entry = entry;
		}

		/// <summary>
		/// Constructor for generating a new Date with the specified values.
		/// </summary>
		/// <param name="entry"></param>
		/// <param name="begin"></param>
		/// <param name="duration"></param>
		public Date(Entry entry, DateTime begin, int duration) : this(entry)
		{
			Begin = begin;
			Duration = duration;
			OriginalBegin = begin;
			OriginalDuration = duration;
		}

		#endregion

		/// <summary>
		/// Moves this date; the original slot stays in OriginalBegin and OriginalDuration.
		/// </summary>
		/// <param name="begin"></param>
		/// <param name="duration"></param>
		public void Move(DateTime begin, int duration)
		{
			Begin = begin;
			Duration = duration;
		}

		#region Timer

		/// <summary>
		/// Raises Notification once, the given lead time before Begin, or at once when that time
		/// has passed. A confirmed date is not notified again. The event is posted to the
		/// synchronization context of the caller, if there is one, and raised under a lock on the
		/// entry.
		/// </summary>
		/// <param name="leadTime"></param>
		internal void StartTimer(TimeSpan leadTime)
		{
			StopTimer();

			if (Confirmed)
				return;

			lock (timerLock)
			{
				this.leadTime = leadTime;
				context = SynchronizationContext.Current;
				timer = new Timer(OnTimer, null, GetDueTime(), Timeout.InfiniteTimeSpan);
			}
		}

		internal void StopTimer()
		{
			lock (timerLock)
			{
				if (timer != null)
				{
					timer.Dispose();
					timer = null;
				}
			}
		}

		// A Timer waits at most about 49 days, so a later date waits in steps of 30 days.
		private TimeSpan GetDueTime()
		{
			TimeSpan due = Begin.Subtract(leadTime).Subtract(DateTime.Now);

			if (due < TimeSpan.Zero)
				return TimeSpan.Zero;

			return due > TimeSpan.FromDays(30) ? TimeSpan.FromDays(30) : due;
		}

		private void OnTimer(object state)
		{
			lock (timerLock)
			{
				if (timer == null)
					return;

				if (Begin.Subtract(leadTime) > DateTime.Now)
				{
					timer.Change(GetDueTime(), Timeout.InfiniteTimeSpan);
					return;
				}

				timer.Dispose();
				timer = null;
			}

			if (context != null)
				context.Post(x => OnNotification(), null);
			else
				OnNotification();
		}

		private void OnNotification()
		{
			var handler = Notification;
			if (handler == null)
				return;

			var args = new NotificationEventArgs(this);

			// The entry changes its lists while it handles the notification; its manager locks the
			// entry as well.
			lock (Entry)
			{
				handler(this, args);

				if (args.Confirmed)
					Confirmed = true;
				if (args.NextNotification != TimeSpan.Zero)
					NextNotification = args.NextNotification;
			}
		}

		#endregion

		#region XML

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Date");
			writer.WriteElementString("Begin", XmlConvert.ToString(Begin, XmlDateTimeSerializationMode.Unspecified));
			writer.WriteElementString("Duration", Duration.ToString());
			writer.WriteElementString("OriginalBegin", XmlConvert.ToString(OriginalBegin, XmlDateTimeSerializationMode.Unspecified));
			writer.WriteElementString("OriginalDuration", OriginalDuration.ToString());
			writer.WriteElementString("Confirmed", XmlConvert.ToString(Confirmed));
			writer.WriteElementString("NextNotification", NextNotification != null ? NextNotification.ToString() : string.Empty);
			writer.WriteEndElement();
		}

		public void ReadXml(XmlReader reader)
		{
			reader.Read();

			Begin = XmlConvert.ToDateTime(reader.ReadElementContentAsString(), XmlDateTimeSerializationMode.Unspecified);
			Duration = reader.ReadElementContentAsInt();
			OriginalBegin = XmlConvert.ToDateTime(reader.ReadElementContentAsString(), XmlDateTimeSerializationMode.Unspecified);
			OriginalDuration = reader.ReadElementContentAsInt();
			Confirmed = reader.ReadElementContentAsBoolean();

			var str = reader.ReadElementContentAsString();
			if (!string.IsNullOrEmpty(str))
				NextNotification = TimeSpan.Parse(str);
		}

		#endregion
	}
}
