/*
 * Editable copy of an Aim. The constructor reads the id, the section id and name, and the title.
 * Transfer writes the given section and the edited title back onto an existing Aim.
 */
namespace Melsalor.Adapters.FormularBuilder.SectionUI
{
	public class AimModel
	{
		public int? Id { get; set; }

		public int? IdSection { get; set; }
		public string SectionText { get; set; }

		public string Text { get; set; }

		public AimModel() { }

		public AimModel(Ixvirio.Model.Aim item)
		{
			Id = item.Id;
			// Throws when the Aim has no section, or when the section's id is null.
			IdSection = item.Section.Id.Value;
			SectionText = item.Section.Bezeichnung;
			Text = item.Title;
		}

		public Ixvirio.Model.Aim Transfer(Ixvirio.Model.Aim item, Ixvirio.Model.Section section)
		{
			item.Section = section;
			item.Title = Text;
			return item;
		}
	}
}
