/*
 * Models one calendar entry that may recur by intervals and keeps its passed occurrences
 * (history), cancelled ones (deleted) and rescheduled ones (moved) as Date lists matched by Begin.
 * The constructors and ReadXml fill the lists, then InitalizeHistory and InitializeMoved add the
 * occurrences that have already passed. StartTimer arms the next occurrence and the unconfirmed
 * history dates. A fired date reaches OnNotification, which records it and arms the following one
 * through SetNext. Edits call RefreshNext before SetNext so that one next date stays armed, and
 * ReadXml must read its sections in the order WriteXml writes them.
 */
namespace libCalendar
{
	using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Xml;

	public sealed class Entry
	{
		/// <summary>
		/// Highest id seen across all entries and shared by every instance; the loading constructor
		/// and ReadXml raise it so that ids given to new entries come after loaded ones.
		/// </summary>
		private static int ObjectId;
		private readonly List<Key> keyValues = new List<Key>();
		/// <summary>
		/// Used by GetNotificationPeriod when neither the date nor the entry sets a period.
		/// </summary>
		private readonly TimeSpan DefaultNotificationPeriod = new TimeSpan(0, 15, 0);
		private List<Date> history = new List<Date>();
		private List<Interval> intervals = new List<Interval>();
		private List<Date> deleted = new List<Date>();
		private List<Date> moved = new List<Date>();

		/// <summary>
		/// Set by the first StartTimer call; while it is false, the interval and deleted edits
		/// don't arm any timer.
		/// </summary>
		private bool Started = false;
		/// <summary>
		/// The occurrence whose timer SetNext armed; RefreshNext stops it and clears it.
		/// </summary>
		private Date NextEvent = null;
		
		#region Events
		internal delegate void NotificationEventHandler(object sender, NotificationEventArgs args);
		internal event NotificationEventHandler Notification;

		public delegate void OnErrorEventHandler(object sender, System.EventArgs args);
		public event OnErrorEventHandler OnError;
		#endregion

		#region Properties

		/// <summary>
		/// Gets the id of this entry.
		/// </summary>
		public int Id { get; private set; }

		/// <summary>
		/// Gets the begin of this entry.
		/// </summary>
		public DateTime Begin { get; private set; }

		/// <summary>
		/// Gets the end of this entry.
		/// </summary>
		public DateTime End
		{
			// Begin plus Duration in minutes, e.g. 9:00 with 90 gives 10:30.
			get { return Begin.AddMinutes(Duration); }
		}

		/// <summary>
		/// Gets the duration in minutes.
		/// </summary>
		public int Duration { get; private set; }

		/// <summary>
		/// Gets or sets the message text.
		/// </summary>
		public string MessageText { get; set; }

		/// <summary>
		/// Gets or sets the notification period.
		/// </summary>
		public TimeSpan? NotificationPeriod { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor for generating a new Entry.
		/// </summary>
		internal Entry() { }

		/// <summary>
		/// Constructor for generating this object from an Xml.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="begin"></param>
		/// <param name="duration"></param>
		/// <param name="history"></param>
		/// <param name="deleted"></param>
		/// <param name="moved"></param>
		/// <param name="intervals"></param>
		public Entry(int id, DateTime begin, int duration, IEnumerable<Date> history, IEnumerable<Date> deleted, IEnumerable<Date> moved, IEnumerable<Interval> intervals)
		{
			if (deleted == null)
				throw new ArgumentNullException("deleted");
			if (moved == null)
				throw new ArgumentNullException("moved");
			if (intervals == null)
				throw new ArgumentNullException("intervals");

			// Raising the shared counter keeps later Interlocked.Increment ids above the loaded
			// ones.
			if (id > ObjectId)
				ObjectId = id;
			
			Id = id;
			Begin = begin;
			Duration = duration;
			
			this.history.AddRange(history);
			this.deleted.AddRange(deleted);
			this.moved.AddRange(moved);
			this.intervals.AddRange(intervals);
			
			// Passed occurrences are added unconfirmed here, so StartHistoryNotification will arm
			// their timers; moved dates that have passed are added afterwards.
			InitalizeHistory(false);
			InitializeMoved();
		}

		/// <summary>
		/// Constructor for generating a new Entry with the specified values.
		/// </summary>
		/// <param name="begin"></param>
		/// <param name="duration"></param>
		public Entry(DateTime begin, int duration)
		{
			// The id comes from an atomic increment of the shared counter.
			Id = Interlocked.Increment(ref ObjectId);
			
			Begin = begin;
			Duration = duration;
			
			// A new entry's already-passed occurrences are marked Confirmed, so
			// StartHistoryNotification skips them.
			InitalizeHistory(true);
			InitializeMoved();
		}

		#endregion

		#region Date

		internal void StartTimer()
		{
			// Only the first call arms timers, and Started is never reset, so later calls do
			// nothing.
			if (Started == false)
			{
				SetNext();
				StartHistoryNotification();

				Started = true;
			}
		}

		internal void StopTimer()
		{
			// Stops only the armed next occurrence; history timers keep running and Started stays
			// true, so a later StartTimer does nothing.
			RefreshNext();
		}

		/// <summary>
		/// Walks forward from the latest history date, or from Begin when history is empty, and
		/// adds each passed occurrence that isn't deleted. An interval counts as done once its next
		/// step would land at or after now, and the loop ends when every interval is done. With no
		/// intervals, only the start date itself can be added. Example: Begin yesterday 10:00, a
		/// one-day interval, now today 12:00; yesterday 10:00 and today 10:00 are added, and
		/// tomorrow 10:00 marks the interval done.
		/// </summary>
		private void InitalizeHistory(bool SetConfirmed)
		{
			var processed = new List<Interval>();
			Date tempDate = history.Count > 0 ? History.OrderByDescending(x => x.Begin).First() : new Date(this, Begin, Duration);

			// The start date is added only once it has passed, and AddHistory ignores a Begin that
			// is already present.
			if (tempDate.Begin < DateTime.Now)
				AddHistory(tempDate);

			while (processed.Count != Intervals.Count())
			{
				foreach (Interval interval in Intervals)
				{
					if (!processed.Contains(interval))
					{
						// Each step starts from the last added date's OriginalBegin, so with
						// several intervals each one advances from wherever the previous one left
						// tempDate.
						Date nextDate = new Date(this, interval.AddValue(tempDate.OriginalBegin), Duration);

						if (nextDate.Begin < DateTime.Now)
						{
							tempDate = new Date(this, nextDate.OriginalBegin, Duration);
							if (IsDeleted(tempDate) == false)
							{
								if (SetConfirmed) tempDate.Confirmed = true;
								AddHistory(tempDate);
							}
						}
						else
							processed.Add(interval);
					}
				}
			}
		}

		/// <summary>
		/// Adds the moved dates whose Begin has passed, skipping any Begin that is already in
		/// history.
		/// </summary>
		private void InitializeMoved()
		{
			foreach (var item in moved)
			{
				if (item.Begin < DateTime.Now)
					AddHistory(item);
			}
		}

		private void StartHistoryNotification()
		{
			foreach (var date in History.Where(x=>x.Confirmed == false))
			{
				// Removing the handler before adding it keeps one handler per date when this runs
				// again for a date that was already subscribed.
				date.Notification -= OnNotification;
				date.Notification += OnNotification;
				date.StartTimer(GetNotificationPeriod(date));
			}
		}

		/// <summary>
		/// Records a fired date in history when its Begin hasn't passed and it isn't there yet,
		/// arms the following occurrence, then forwards the same args to this entry's Notification
		/// subscribers.
		/// </summary>
		void OnNotification(object sender, NotificationEventArgs args)
		{
			Date notificationDate = args.Date;
			
			//Extra check
			if (notificationDate.Begin >= DateTime.Now && IsHistory(notificationDate) == false)
			{
				AddHistory(notificationDate);
				SetNext();
			}
			
			if (Notification != null)
				Notification(this, args);
		}

		#endregion

		/// <summary>
		/// Changes the begin and/or duration of all future events.
		/// </summary>
		/// <param name="begin"></param>
		/// <param name="duration"></param>
		public void Change(DateTime begin, int duration)
		{
			// changing entry
			TimeSpan temp = begin.Subtract(this.Begin);
			// temp is the shift from the old Begin, so Begin ends up equal to begin; moving 9:00
			// to 11:00 gives a two-hour shift that each history date below also gets.
			this.Begin = Begin.Add(temp);
			this.Duration = duration;
			
			//changing history
			foreach (Date date in History)
			{
				// Moved history dates keep their chosen Begin, while the rest shift by the same
				// offset and take the new duration; a running timer is stopped during the edit and
				// restarted afterwards.
				if (!IsMoved(date))
				{
					var timerStarted = date.TimerStarted;
					date.StopTimer();
					
					date.Begin = date.Begin.Add(temp);
					date.Duration = duration;
					date.OriginalBegin = date.OriginalBegin.Add(temp);
					date.OriginalDuration = duration;
					
					if (timerStarted) date.StartTimer(GetNotificationPeriod(date));
				}
			}

			//changing moved
			foreach (var item in Moved)
			{
				var timerStarted = item.TimerStarted;
				item.StopTimer();

				// Moved dates keep their own Begin, but their OriginalBegin follows the shift, so
				// GetNext and Next still match them to the shifted occurrence.
				item.OriginalBegin = item.OriginalBegin.Add(temp);
				item.OriginalDuration = duration;

				if (timerStarted) item.StartTimer(GetNotificationPeriod(item));
			}

			// reset history
			InitalizeHistory(false);
			// InitalizeHistory first adds the occurrences the shift pushed into the past; the next
			// date is then re-armed whether or not the entry is started.
			RefreshNext();
			SetNext();
		}
		
		/// <summary>
		/// Gets the future events until a given time.
		/// </summary>
		/// <param name="to"></param>
		/// <returns></returns>
		public IEnumerable<Date> GetFuture(DateTime to)
		{
			// With intervals, walks from Next through GetNext until an occurrence starts at or
			// after to, skipping any already in history; without intervals, at most Next itself is
			// returned.
			var dates = new List<Date>();

			if (HasInterval)
			{
				Date temp = Next;

				while (temp.Begin < to)
				{
					if (IsHistory(temp) == false)
						dates.Add(temp);
					temp = GetNext(temp);
				}
			}
			else
			{
				Date temp = Next;
				if (IsHistory(temp) == false && temp.Begin < to)
					dates.Add(temp);
			}

			return dates.OrderBy(x => x.Begin);
		}		
		
		/// <summary>
		/// Specify a time span for getting the history.
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public IEnumerable<Date> GetHistory(DateTime from, DateTime to)
		{
			// Both bounds are inclusive.
			return history.FindAll(x => x.Begin >= from && x.Begin <= to).OrderBy(x => x.Begin);
		}
		
		/// <summary>
		/// Gets the history.
		/// </summary>
		public IEnumerable<Date> History
		{
			get { return history.OrderBy(x => x.Begin); }
		}	
		
		#region Interval

		/// <summary>
		/// Gets the interval of this object.
		/// </summary>
		public IEnumerable<Interval> Intervals
		{
			get { return intervals; }
		}
		
		/// <summary>
		/// Adds an interval to this entry.
		/// </summary>
		/// <param name="item"></param>
		public void AddInterval(Interval item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			// Interval equality is by type and Value, so a second one-day interval is rejected.
			if (intervals.Contains(item))
				throw new ArgumentException("this item is already available");
			
			intervals.Add(item);

			// Back-fills confirmed history from the first step after Begin, stepping by this
			// interval while the dates are past and not already present with the same Begin and
			// End.
			Date tempDate = new Date(this, item.AddValue(Begin), Duration);
			while (tempDate.Begin < DateTime.Now && history.Any(x => x.Begin == tempDate.Begin && x.End == tempDate.End) == false)
			{
				var tempD = new Date(this, tempDate.Begin, Duration);
				tempD.Confirmed = true;
				history.Add(tempD);
				
				tempDate = new Date(this, item.AddValue(tempDate.OriginalBegin), Duration);
			}
			
			// Only a started entry re-arms here; otherwise StartTimer arms the next date later.
			if (Started == true)
			{
				RefreshNext();
				SetNext();
			}
		}
		
		/// <summary>
		/// Removes an interval from this entry.
		/// </summary>
		/// <param name="item"></param>
		public void RemoveInterval(Interval item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			// An interval that isn't present is ignored, and history created by a removed interval
			// stays.
			if (intervals.Contains(item))
			{
				intervals.Remove(item);

				if (Started == true)
				{
					RefreshNext();
					SetNext();
				}
			}
		}

		/// <summary>
		/// True if the entry has any interval.
		/// </summary>
		public bool HasInterval
		{
			get { return Intervals.Count() > 0; }
		}

		#endregion
		
		#region History

		private void AddHistory(Date item)
		{
			// Dates count as the same when their Begin matches, so a second date at the same time
			// is ignored.
			if (IsHistory(item) == false)
				history.Add(item);
		}
		
		private void RemoveHistory(Date item)
		{
			// Removes only the first date with that Begin.
			var index = history.FindIndex(x => x.Begin == item.Begin);
			
			if (index >= 0)
				history.RemoveAt(index);
		}
		
		private bool IsHistory(Date item)
		{
			return history.Find(x => x.Begin == item.Begin) != null;
		}

		#endregion

		#region Deleted

		/// <summary>
		/// Adds a Date as deleted
		/// </summary>
		/// <param name="item"></param>
		public void AddDeleted(Date item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			// Deleted dates are matched by Begin, so a second date at the same time throws.
			if (IsDeleted(item))
				throw new ArgumentException("this item is already deleted");

			// Stopped first so that a deleted date can't fire.
			item.StopTimer();

			deleted.Add(item);

			// A future deletion changes which occurrence is next, while a passed one is only taken
			// out of history.
			if (item.Begin >= DateTime.Now)
			{
				if (Started == true)
				{
					RefreshNext();
					SetNext();
				}
			}
			else
				RemoveHistory(item);
		}

		/// <summary>
		/// Removes a Date from deleted
		/// </summary>
		/// <param name="item"></param>
		public void RemoveDeleted(Date item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			// The timer is stopped even when no deleted date matches.
			item.StopTimer();

			int index = deleted.FindIndex(x => x.Begin == item.Begin);

			if (index >= 0)
			{
				deleted.RemoveAt(index);

				// Unlike in AddDeleted, a date whose Begin equals now counts as passed here and
				// goes back to history.
				if (item.Begin > DateTime.Now)
				{
					if (Started == true)
					{
						RefreshNext();
						SetNext();
					}
				}
				else
					AddHistory(item);
			}
		}

		private bool IsDeleted(Date item)
		{
			return deleted.Find(x => x.Begin == item.Begin) != null;
		}	

		/// <summary>
		/// Gets a list of deleted dates.
		/// </summary>
		public IEnumerable<Date> Deleted
		{
			get { return deleted.OrderBy(x => x.Begin); }
		}

		#endregion

		#region Moved

		/// <summary>
		/// Moves a Date to a new Date
		/// </summary>
		/// <param name="item"></param>
		/// <param name="begin"></param>
		/// <param name="duration"></param>
		public void Move(Date item, DateTime begin, int duration)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			// Without intervals there is a single occurrence, so moving it changes the whole
			// entry.
			if (!HasInterval)
			{
				Change(begin, duration);
				return;
			}
			
			var isHistory = IsHistory(item);
			// Checked before item.Move changes the date, so a date already in moved isn't added
			// twice.
			var isMoved = IsMoved(item);
			
			item.StopTimer();
			
			item.Move(begin, duration);

			if (!isMoved)
				AddMoved(item);

			// Re-arming runs whether or not the entry is started.
			RefreshNext();
			SetNext();
		}

		private void AddMoved(Date item)
		{
			moved.Add(item);
		}
		
		/// <summary>
		/// Removes a Date from moved
		/// </summary>
		/// <param name="item"></param>
		public void RemoveMoved(Date item)
		{
			// Matched by Begin; a match is removed and the next occurrence is re-armed.
			var index = moved.FindIndex(x => x.Begin == item.Begin);
			if (index >= 0)
			{
				moved.RemoveAt(index);
				RefreshNext();
				SetNext();
			}
		}

		private bool IsMoved(Date item)
		{
			return moved.Find(x => x.Begin == item.Begin) != null;
		}

		/// <summary>
		/// Gets a list of moved dates.
		/// </summary>
		public IEnumerable<Date> Moved
		{
			get { return moved.OrderBy(x => x.Begin); }
		}

		#endregion

		#region Date

		/// <summary>
		/// Called before SetNext so that only one next date has a running timer.
		/// </summary>
		private void RefreshNext()
		{
			if (NextEvent != null)
			{
				NextEvent.StopTimer();
				NextEvent = null;
			}
		}

		private void SetNext()
		{
			// Next is recomputed from the current lists; a null result leaves nothing armed.
			NextEvent = Next;

			if (NextEvent != null)
			{
				// A moved or history date may be the next one again; it keeps a single handler.
				NextEvent.Notification -= OnNotification;
				NextEvent.Notification += OnNotification;
				NextEvent.StartTimer(GetNotificationPeriod(NextEvent));
			}
		}

		/// <summary>
		/// Picks the interval giving the earliest step from from.Begin (of a one-day and a
		/// seven-day interval, the one-day) and applies it to from.OriginalBegin. A deleted result
		/// recurses one more step, and a moved date that originated there replaces the result
		/// unless that moved date is deleted. Without intervals, from is ignored and the latest
		/// history date, or a fresh one at Begin, is returned.
		/// </summary>
		private Date GetNext(Date from)
		{
			Date next = history.Any() ? history.OrderByDescending(x => x.Begin).First() : new Date(this, Begin, Duration);

			if (HasInterval)
			{
				Interval interval = Intervals.First();
				foreach (Interval item in Intervals)
				{
					if (interval.AddValue(from.Begin) > item.AddValue(from.Begin))
						interval = item;
				}

				next = new Date(this, interval.AddValue(from.OriginalBegin), Duration);
				
				if (IsDeleted(next))
					return GetNext(next);
				
				var temp = moved.Find(x => x.OriginalBegin == next.Begin);
				
				if (temp != null && IsDeleted(temp) == false)
					return temp;
			}
			
			return next;
		}
		
		/// <summary>
		/// Gets the next event.
		/// </summary>
		public Date Next
		{
			get 
			{
				// Starts from the latest history date, or a fresh date at Begin. If that date is
				// still ahead, it is next, replaced by a moved date that originated at it;
				// otherwise GetNext steps past it.
				Date temp = history.Count > 0 ? History.OrderByDescending(x => x.Begin).First() : new Date(this, Begin, Duration);

				if (temp.Begin > DateTime.Now)
				{
					var moved = Moved.Where(x => x.OriginalBegin == temp.Begin);
					if (moved.Count() > 0)
						return moved.First();

					return temp;
				}

				return GetNext(temp);
				
			}
		}

		/// <summary>
		/// The date's own NextNotification wins, then the entry's NotificationPeriod, then 15
		/// minutes.
		/// </summary>
		private TimeSpan GetNotificationPeriod(Date item)
		{
			if (item.NextNotification != null)
				return (TimeSpan)item.NextNotification;

			if (NotificationPeriod != null)
				return (TimeSpan)NotificationPeriod;

			return DefaultNotificationPeriod;
		}

		#endregion

		#region Override

		/// <summary>
		/// Entries are equal when their Ids match, whatever their dates.
		/// </summary>
		public override bool Equals(object obj)
		{
			var entry = obj as Entry;

			if (entry == null) return false;

			return entry.Id == Id;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		#endregion

		#region Key

		/// <summary>
		/// Adds a Key
		/// </summary>
		/// <param name="key"></param>
		public void Add(Key key)
		{
			// Duplicates are allowed; Remove uses Key equality by Name, so it drops the first key
			// with that name.
			keyValues.Add(key);
		}
		
		/// <summary>
		/// Removes a Key
		/// </summary>
		/// <param name="key"></param>
		public void Remove(Key key)
		{
			keyValues.Remove(key);
		}
		
		/// <summary>
		/// Finds a Key by a given name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public Key FindKeyByName(string name)
		{
			// First throws InvalidOperationException when no key has that name.
			return keyValues.Where(x => x.Name == name).First();
		}

		#endregion
		
		#region HasConflict

		/// <summary>
		/// Handles four cases. When neither side recurs, it checks Next. When only the candidate
		/// recurs, it steps the candidate's begin by interval until past Next's day. When only this
		/// entry recurs, it walks occurrences from Next up to the candidate's day. When both recur,
		/// it compares weekday and time of day over eight occurrences.
		/// </summary>
		public bool HasConflict(DateTime begin, int duration, Interval interval)
		{
			if (HasInterval == false && interval == null)
			{
				return HasConflict(begin, duration, Next);
			}

			if (HasInterval == false && interval != null)
			{
				bool exists = false;
				DateTime temp = begin;

				do
				{
					exists = HasConflict(temp, duration, Next);

					if (exists == true)
						break;

					temp = interval.AddValue(temp);
					
				} while (temp.Date <= Next.Begin.Date);

				return exists;
			}

			bool existing = false;

			Date nextDate = Next;

			if (interval == null)
			{

				do
				{
					existing = HasConflict(begin, duration, nextDate);

					if (existing == true)
						break;

					nextDate = GetNext(nextDate);

				} while (nextDate.Begin.Date <= (interval == null ? begin.Date : interval.AddValue(begin).Date));
			}
			else
			{
				for (int i = 0; i < 8; i++)
				{
					existing = HasConflictDayOfWeek(begin, duration, nextDate);

					if (existing == true)
						break;

					nextDate = GetNext(nextDate);
				}
			}

			return existing;
		}

		/// <summary>
		/// Touching ends don't conflict: against 10:00 to 11:00, 9:00 for 60 minutes ends at 10:00
		/// and is free, 10:30 for 15 conflicts, and 11:00 onwards is free.
		/// </summary>
		private bool HasConflict(DateTime begin, int duration, Date date)
		{
			if (begin <= date.Begin && begin.AddMinutes(duration) <= date.Begin)
				return false;
			if (begin >= date.End)
				return false;

			return true;
		}

		/// <summary>
		/// Compares only weekday and time of day, so dates in different weeks conflict when their
		/// times overlap on the same weekday.
		/// </summary>
		private bool HasConflictDayOfWeek(DateTime begin, int duration, Date date)
		{
			DateTime end = begin.AddMinutes(duration);

			if (begin.DayOfWeek != date.Begin.DayOfWeek || (begin.DayOfWeek == date.Begin.DayOfWeek && end.TimeOfDay <= date.Begin.TimeOfDay))
				return false;
			if (begin.DayOfWeek != date.Begin.DayOfWeek || (begin.DayOfWeek == date.Begin.DayOfWeek && begin.TimeOfDay >= date.End.TimeOfDay))
				return false;

			return true;
		}

		#endregion
		
		#region XML

		/// <summary>
		/// Begin is written with DateTime.ToString in the current culture's format, which
		/// Convert.ToDateTime in ReadXml parses back.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Entry");

			writer.WriteElementString("Id", Id.ToString());
			writer.WriteElementString("Begin", Begin.ToString());
			writer.WriteElementString("Duration", Duration.ToString());
			writer.WriteElementString("MessageText", MessageText);
			// An empty string stands for no period, and ReadXml then leaves NotificationPeriod
			// null.
			writer.WriteElementString("NotificationPeriod", NotificationPeriod != null ? NotificationPeriod.ToString() : string.Empty);

			WriteXmlKeys(writer);
			WriteXmlIntervals(writer);
			WriteXmlHistory(writer);
			WriteXmlMoved(writer);
			WriteXmlDeleted(writer);

			writer.WriteEndElement();
		}

		private void WriteXmlDeleted(XmlWriter writer)
		{
			// An empty list is written as a None element holding one empty default element; the
			// readers skip this same shape, used by every section, with three Read calls.
			writer.WriteStartElement("Deleted");
			if (deleted.Count > 0)
				deleted.ForEach(x => x.WriteXml(writer));
			else
			{
				writer.WriteStartElement("None");
				writer.WriteStartElement("default");
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		private void WriteXmlMoved(XmlWriter writer)
		{
			writer.WriteStartElement("Moved");
			if (moved.Count > 0)
				moved.ForEach(x => x.WriteXml(writer));
			else
			{
				writer.WriteStartElement("None");
				writer.WriteStartElement("default");
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		private void WriteXmlHistory(XmlWriter writer)
		{
			writer.WriteStartElement("History");
			if (history.Count > 0)
				history.ForEach(x => x.WriteXml(writer));
			else
			{
				writer.WriteStartElement("None");
				writer.WriteStartElement("default");
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		private void WriteXmlIntervals(XmlWriter writer)
		{
			writer.WriteStartElement("Intervals");
			if (intervals.Count > 0)
				intervals.ForEach(x => x.WriteXml(writer));
			else
			{
				writer.WriteStartElement("None");
				writer.WriteStartElement("default");
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		private void WriteXmlKeys(XmlWriter writer)
		{
			writer.WriteStartElement("Keys");
			if (keyValues.Count > 0)
				keyValues.ForEach(x => x.WriteXml(writer));
			else
			{
				writer.WriteStartElement("None");
				writer.WriteStartElement("default");
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Expects the reader on the Entry start element, and Read steps to Id; intervals must be
		/// read before history so that InitalizeHistory can step by them.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			reader.Read();
			
			Id = reader.ReadElementContentAsInt();
			if (Id > ObjectId)
				ObjectId = Id;
			Begin = Convert.ToDateTime(reader.ReadElementContentAsObject());
			Duration = reader.ReadElementContentAsInt();
			
			var msg = reader.ReadElementContentAsString();
			if (!string.IsNullOrEmpty(msg))
				MessageText = msg;

			var str = reader.ReadElementContentAsString();
			if (!string.IsNullOrEmpty(str))
				NotificationPeriod = TimeSpan.Parse(str);

			ReadXmlKeys(reader);
			ReadXmlIntervals(reader);
			ReadXmlHistory(reader);
			ReadXmlMoved(reader);
			ReadXmlDeleted(reader);
		}

		private void ReadXmlKeys(XmlReader reader)
		{
			if (reader.IsStartElement("Keys"))
			{
				if (reader.Name == "Keys")
				{
					reader.Read();
					if (reader.Name != "None")
					{
						// Key.ReadXml leaves the reader on the Key end tag, and the Read below
						// moves to the next sibling.
						while (reader.Name == "Key")
						{
							Key item = new Key();
							item.ReadXml(reader);

							keyValues.Add(item);

							reader.Read();
						}
					}
					else
					{
						// These reads pass the default element and the None end tag, leaving the
						// reader on the Keys end tag, which the final Read passes.
						reader.Read();
						reader.Read();
						reader.Read();
					}
				}

				reader.Read();
			}
		}

		private void ReadXmlIntervals(XmlReader reader)
		{
			if (reader.IsStartElement("Intervals"))
			{
				if (reader.Name == "Intervals")
				{
					reader.Read();
					if (reader.Name != "None")
					{
						while (reader.Name == "Interval")
						{
							reader.Read();
							// The Type element holds the full type name written by
							// Interval.WriteXml; an instance is created from it, and its Value is
							// read next.
							Interval interval = (Interval)Activator.CreateInstance(Type.GetType(reader.ReadElementContentAsString()));
							interval.ReadXml(reader);

							intervals.Add(interval);

							reader.Read();
						}
					}
					else
					{
						reader.Read();
						reader.Read();
						reader.Read();
					}
				}

				reader.Read();
			}
		}

		private void ReadXmlHistory(XmlReader reader)
		{
			if (reader.Name == "History")
			{
				reader.Read();
				if (reader.Name != "None")
				{
					while (reader.Name == "Date")
					{
						Date item = new Date(this);
						item.ReadXml(reader);
						
						history.Add(item);
						
						reader.Read();
					}
				}
				else
				{
					reader.Read();
					reader.Read();
					reader.Read();
				}

				// Adds occurrences that passed since the data was written, after the saved
				// history.
				InitalizeHistory(false);
			}

			reader.Read();
		}

		private void ReadXmlMoved(XmlReader reader)
		{
			if (reader.Name == "Moved")
			{
				reader.Read();
				if (reader.Name != "None")
				{
					while (reader.Name == "Date")
					{
						Date item = new Date(this);
						item.ReadXml(reader);
						
						moved.Add(item);

						reader.Read();
					}

					InitializeMoved();
				}
				else
				{
					reader.Read();
					reader.Read();
					reader.Read();
				}
			}

			reader.Read();
		}

		private void ReadXmlDeleted(XmlReader reader)
		{
			if (reader.Name == "Deleted")
			{
				reader.Read();
				if (reader.Name != "None")
				{
					while (reader.Name == "Date")
					{
						Date item = new Date(this);
						item.ReadXml(reader);

						deleted.Add(item);
						// The history was read before the deleted dates; a passed one leaves it, as in AddDeleted.
						if (item.Begin < DateTime.Now)
							RemoveHistory(item);

						reader.Read();
					}
				}
				else
				{
					reader.Read();
					reader.Read();
					reader.Read();
				}
			}

			reader.Read();
		}

		#endregion
	}
}
