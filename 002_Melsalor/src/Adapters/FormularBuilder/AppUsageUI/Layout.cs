/*
 * Turns the app usage flags stored on a SocioData object into six toggle rows for a form.
 * SetSocioData must run before Get, because Get reads the field without a null check. Each
 * toggle's value is the result of IsUsingApp rendered as text, which is "True" or "False".
 */
using Ixvirio.Source.Android.Source.Model;
using System.Collections.Generic;

namespace Melsalor.Adapters.FormularBuilder.AppUsageUI
{
	public class Layout
	{
		private SocioData _socioData;

		public Layout SetSocioData(SocioData item)
		{
			// A null argument is replaced by a new SocioData, so Get can call IsUsingApp without a
			// null check.
			_socioData = item ?? new SocioData();
			return this;
		}

		/// <summary>
		/// Builds a new list on each call, and the rows keep the order of the Add calls below.
		/// </summary>
		public IEnumerable<BaseEntry> Get(bool simpleMode)
		{
			var entries = new List<BaseEntry>();

			// The entry types identify which app flag a toggle belongs to when it is read back.
			entries.Add(new Entry((int)EntryType.Games, "Spiele", _socioData.IsUsingApp(SmartphoneAppFlags.Games).ToString(), ItemStyle.Toggle) );
			entries.Add(new Entry((int)EntryType.Calendar, "Zeitplanung", _socioData.IsUsingApp(SmartphoneAppFlags.Calendar).ToString(), ItemStyle.Toggle) );
			entries.Add(new Entry((int)EntryType.SocialMedia, "Social Media (Whatsapp, Facebook, Youtube)", _socioData.IsUsingApp(SmartphoneAppFlags.SocialMedia).ToString(), ItemStyle.Toggle) );
			entries.Add(new Entry((int)EntryType.Email, "E-Mail", _socioData.IsUsingApp(SmartphoneAppFlags.Email).ToString(), ItemStyle.Toggle) );
			entries.Add(new Entry((int)EntryType.SMS, "SMS", _socioData.IsUsingApp(SmartphoneAppFlags.SMS).ToString(), ItemStyle.Toggle) );
			entries.Add(new Entry((int)EntryType.Phone, "Telefon", _socioData.IsUsingApp(SmartphoneAppFlags.Phone).ToString(), ItemStyle.Toggle) );

			return entries;
		}
	}
}
