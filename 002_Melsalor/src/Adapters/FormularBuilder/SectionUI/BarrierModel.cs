/*
 * Editable copy of a Barrier. The constructor reads the id, the section id and name, the text and
 * the solution into Abhilfe. Transfer writes the section, text and Abhilfe back onto an existing
 * Barrier.
 */
namespace Melsalor.Adapters.FormularBuilder.SectionUI
{
	public class BarrierModel
	{
		public int? Id { get; set; }

		public int? IdSection { get; set; }
		public string SectionText { get; set; }

		public string Text { get; set; }

		public string Abhilfe { get; set; }

		public BarrierModel() { }

		public BarrierModel(Ixvirio.Model.Barrier item)
		{
			Id = item.Id;
			IdSection = item.Section.Id.Value;
			SectionText = item.Section.Bezeichnung;
			Text = item.Text;
			Abhilfe = item.Solution;
		}

		public Ixvirio.Model.Barrier Transfer(Ixvirio.Model.Barrier item, Ixvirio.Model.Section section)
		{
			item.Section = section;
			item.Text = Text;
			item.Solution = Abhilfe;
			return item;
		}
	}
}
