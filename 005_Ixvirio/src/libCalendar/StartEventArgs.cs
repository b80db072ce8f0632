/*
 * Wraps a Date for event arguments; a null Date throws ArgumentNullException.
 */
namespace libCalendar
{
	using System;

	public sealed class StartEventArgs : EventArgs
	{
		public Date Date { get; private set; }

		public StartEventArgs(Date date)
		{
			if (date == null)
				throw new ArgumentNullException("senderDate");

			Date = date;
		}
	}
}
