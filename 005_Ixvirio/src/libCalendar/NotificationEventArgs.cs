/*
 * Carries the fired Date, which must not be null, plus a settable next notification span and a
 * confirmation flag.
 */
namespace libCalendar
{
	using System;

	public sealed class NotificationEventArgs : EventArgs
	{
		public Date Date { get; private set; }
		
		public TimeSpan NextNotification { get; set; }
		public bool Confirmed { get; set; }
		
		public NotificationEventArgs(Date date)
		{
			if (date == null)
				throw new ArgumentNullException("date");

			Date = date;
		}
	}
}
