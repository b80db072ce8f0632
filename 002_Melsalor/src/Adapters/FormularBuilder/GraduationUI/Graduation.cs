/*
 * Supplies a fixed list of school-leaving degrees and turns it into arrow rows. GraduationProvider
 * fills seven entries with ids 1 to 7 when it is constructed and returns that same list on every
 * Get. Layout takes such a sequence through SetGraduations, which must be called before Get.
 */
using System.Collections.Generic;

namespace Melsalor.Adapters.FormularBuilder.GraduationUI
{
	public class Graduation
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public Graduation() { }

		public Graduation(int id, string name) : this()
		{
			Id = id;
			Name = name;
		}
	}

	public class GraduationProvider
	{
		private List<Graduation> _graduations;

		public GraduationProvider()
		{
			Load();
		}

		/// <summary>
		/// Replaces the list on each call, and the ids are assigned by hand, so each degree keeps
		/// the same id.
		/// </summary>
		private void Load()
		{
			_graduations = new List<Graduation>();
			_graduations.Add(new Graduation(1, "Keine Angabe"));
			_graduations.Add(new Graduation(2, "Noch in Schulausbildung"));
			_graduations.Add(new Graduation(3, "Haupt-/Volkschulabschluss"));
			_graduations.Add(new Graduation(4, "Realschule"));
			_graduations.Add(new Graduation(5, "Polytechnische Oberstufe"));
			_graduations.Add(new Graduation(6, "(Fach-)Hochschulreife/Abitur"));
			_graduations.Add(new Graduation(7, "Anderer Abschluss"));
		}

		public IEnumerable<Graduation> Get()
		{
			return _graduations;
		}
	}

	public class Layout
	{
		private IEnumerable<Graduation> _graduations;

		public IEnumerable<BaseEntry> Get(bool simpleMode)
		{
			var entries = new List<BaseEntry>();

			// Throws if SetGraduations was never called or was given null.
			foreach (var item in _graduations)
			{
				// Every row shares the type Item; the degree id travels as the row value to tell rows
				// apart.
				entries.Add(new Entry((int)EntryType.Item, item.Name, item.Id.ToString(), ItemStyle.ArrowRight) );
			}

			return entries;
		}

		public Layout SetGraduations(IEnumerable<Graduation> graduations)
		{
			_graduations = graduations;
			return this;
		}
	}
}
