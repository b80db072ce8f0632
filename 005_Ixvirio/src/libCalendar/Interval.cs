/*
 * Defines recurrence steps: each Interval subclass moves a DateTime forward by Value years, days,
 * months or working days through AddValue, which Entry uses to generate occurrences. Equality is
 * per subclass and by Value, so Entry rejects a second identical interval. WriteXml stores the
 * full type name and the Value, but ReadXml reads only Value, because the caller that creates the
 * instance consumes the Type element.
 */
namespace libCalendar
{
	using System;
    using System.Xml;

	public abstract class Interval
	{
		public abstract int Value { get; set; }
		
		public abstract DateTime AddValue(DateTime date);
		
		#region XML
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Interval");
			writer.WriteElementString("Type", GetType().FullName);
			writer.WriteElementString("Value", Value.ToString());
			writer.WriteEndElement();
		}

		public void ReadXml(XmlReader reader)
		{
			Value = reader.ReadElementContentAsInt();
		}
		#endregion
	}
	
	public sealed class YearInterval : Interval
	{
		public override int Value { get; set; }

		public override DateTime AddValue(DateTime date)
		{
			return date.AddYears(Value);
		}

		#region Override

		public override bool Equals(object obj)
		{
			YearInterval yearInterval = obj as YearInterval;

			if (yearInterval == null) return false;

			return (Value == yearInterval.Value);
		}

		public override int GetHashCode()
		{
			// Adds the type's hash to Value's, so equal intervals of one kind hash alike.
			return this.GetType().GetHashCode() + Value.GetHashCode();
		}

		#endregion
	}

	public sealed class DayInterval : Interval
	{
		public override int Value { get; set; }

		public override DateTime AddValue(DateTime date)
		{
			return date.AddDays(Value);
		}

		#region Override

		public override bool Equals(object obj)
		{
			DayInterval dayInterval = obj as DayInterval;

			if (dayInterval == null) return false;

			return (Value == dayInterval.Value);
		}

		public override int GetHashCode()
		{
			return this.GetType().GetHashCode() + Value.GetHashCode();
		}

		#endregion
	}

	public sealed class MonthInterval : Interval
	{
		public override int Value { get; set; }

		public override DateTime AddValue(DateTime date)
		{
			return date.AddMonths(Value);
		}

		#region Override

		public override bool Equals(object obj)
		{
			MonthInterval monthInterval = obj as MonthInterval;

			if (monthInterval == null) return false;

			return (Value == monthInterval.Value);
		}

		public override int GetHashCode()
		{
			return this.GetType().GetHashCode() + Value.GetHashCode();
		}

		#endregion
	}

	public sealed class WorkingDayInterval : Interval
	{
		public override int Value { get; set; }

		/// <summary>
		/// Each working day steps one day, except three from Friday and two from Saturday, both
		/// landing on Monday. Example: Thursday with Value 2 gives Friday, then Monday.
		/// </summary>
		public override DateTime AddValue(DateTime date)
		{
			for (int i = 0; i < Value; i++)
			{
				int days = 1;

				if (date.DayOfWeek == DayOfWeek.Friday)
					days = 3;
				else if (date.DayOfWeek == DayOfWeek.Saturday)
					days = 2;

				date = date.AddDays(days);
			}

			return date;
		}

		#region Override

		public override bool Equals(object obj)
		{
			WorkingDayInterval workingDayInterval = obj as WorkingDayInterval;

			if (workingDayInterval == null) return false;

			return (Value == workingDayInterval.Value);
		}

		public override int GetHashCode()
		{
			return this.GetType().GetHashCode() + Value.GetHashCode();
		}
		#endregion
	}
}
