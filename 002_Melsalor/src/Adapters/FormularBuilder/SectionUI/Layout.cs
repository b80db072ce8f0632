/*
 * Produces the entry lists for the section screens: the overview of sections, the edit masks for a
 * section, task, aim or barrier, and the detail list of a section's tasks, aims and barriers. The
 * overview and detail lists come from the properties, which callers fill through the chainable Set
 * methods before calling GetOverview, GetDetail or GetFullMask. The edit masks take their data
 * from the model passed in, and a null model yields an empty mask for creating a new item.
 */
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.SectionUI
{
	public class Layout
	{
	    public IEnumerable<ITextValue> Sections { get; set; }
	    public IEnumerable<ITextValue> Tasks { get; set; }
	    public IEnumerable<ITextValue> Aims { get; set; }
	    public IEnumerable<ITextValue> Barriers { get; set; }

	    public IEnumerable<BaseEntry> GetDetail(bool simpleMode)
	    {
            var l = new List<BaseEntry>();

            //Aktivitäten
            l.Add(new HeaderEntry(EntryType.Header3, "Aktivitäten"));
            // Item rows appear only for a non-empty list, but the add row below always follows, so
            // a new entry can be created from an empty section.
            if (Tasks != null && Tasks.Any())
                l.AddRange(GetValueItems(EntryType.TaskItems, Tasks, ItemStyle.KeyDeletable));

            l.Add(new Entry(EntryType.NewTask, "Hinzufügen", ItemStyle.KeyOnly));

	        // Simple mode stops after the tasks and leaves out aims and barriers entirely.
	        if (simpleMode)
	            return l;

            //Vorsätze
            l.Add(new HeaderEntry(EntryType.Header4, "Vorsätze"));
            if (Aims != null && Aims.Any())
                l.AddRange(GetValueItems(EntryType.AimItems, Aims, ItemStyle.KeyDeletable));

            l.Add(new Entry(EntryType.NewAim, "Hinzufügen", ItemStyle.KeyOnly));

            //Stolpersteine
            l.Add(new HeaderEntry(EntryType.Header5, "Stolpersteine"));
            if(Barriers != null && Barriers.Any())
                l.AddRange(GetValueItems(EntryType.BarrierItems, Barriers, ItemStyle.KeyDeletable));

            l.Add(new Entry(EntryType.NewBarrier, "Hinzufügen", ItemStyle.KeyOnly));

            return l;
        }

	    public IEnumerable<BaseEntry> GetEdit(SectionModel model)
	    {
            var l = new List<BaseEntry>();

            l.Add(new HeaderEntry(EntryType.Header, "Lebensbereich"));

	        l.Add(new Entry(EntryType.Text, "Bezeichnung", model != null ? model.Bezeichnung : string.Empty, ItemStyle.TextInput));

	        l.Add(new Entry(EntryType.Notice, "Notizen", model != null ? model.Notiz : string.Empty, ItemStyle.TextInput));

            // A section with a colour shows it as a tag; without one, including a new section, the
            // row becomes an arrow for picking a colour.
            l.Add(new Entry(EntryType.Color, "Farbe", model != null ? model.RGBColor : string.Empty,
                !string.IsNullOrEmpty(model?.RGBColor) ? ItemStyle.ColorTag : ItemStyle.ArrowRight));

            // Toggle states travel as bool.ToString strings, so a null model shows "False" here
            // even though a new SectionModel defaults Evaluate to true.
            l.Add(new Entry(EntryType.Evaluate, "Bewerten", model != null ? model.Evaluate.ToString() : false.ToString(), ItemStyle.Toggle));

            l.Add(new Entry(EntryType.Remind, "Erinnern", model != null ? model.Remind.ToString() : false.ToString(), ItemStyle.Toggle));

	        // Only a saved section, one that has an Id, offers the delete row.
	        if (model != null && model.Id.HasValue)
	            l.Add(new Entry(EntryType.Delete, "Lebensbereich löschen", ItemStyle.KeyDeletable));

            return l;
        }

	    public IEnumerable<BaseEntry> GetFullMask(SectionModel model, bool simpleMode)
	    {
	        var list = new List<BaseEntry>();
            // The edit fields come first and the detail list follows, so the combined mask reads
            // top to bottom as one form.
            list.AddRange(GetEdit(model));
	        list.AddRange(GetDetail(simpleMode));

	        return list;
	    }

	    public IEnumerable<BaseEntry> GetTaskEdit(TaskModel model)
	    {
            var l = new List<BaseEntry>();

            l.Add(new HeaderEntry(EntryType.Header, "Aktivität"));

            // Without a chosen section the row becomes an arrow for picking one; with one it shows
            // its name as the row's value.
            l.Add(new Entry(EntryType.SectionId, "Lebensbereich", model?.IdSection == null ? string.Empty : model.SectionText,
                model?.IdSection == null ? ItemStyle.ArrowRight : ItemStyle.Value));

            l.Add(new Entry(EntryType.Text, "Text", model != null ? model.Text : string.Empty, ItemStyle.TextInput));

            l.Add(new Entry(EntryType.Notice, "Notiz", model != null ? model.Notice : string.Empty, ItemStyle.TextInput));

            l.Add(new Entry(EntryType.Recurring, "Wiederkehrend", model != null ? model.Recurring.ToString() : false.ToString(),
                ItemStyle.Toggle));

            return l;
        }

	    public IEnumerable<BaseEntry> GetAimEdit(AimModel model)
	    {
            var l = new List<BaseEntry>();

            l.Add(new HeaderEntry(EntryType.Header, "Vorsatz"));

            // Uses the same section picker rule as the task mask: an arrow when no section is
            // chosen, its name otherwise.
            l.Add(new Entry(EntryType.SectionId, "Lebensbereich", model?.IdSection == null ? string.Empty : model.SectionText,
                model?.IdSection == null ? ItemStyle.ArrowRight : ItemStyle.Value));

            l.Add(new Entry(EntryType.Text, "Bezeichnung", model != null ? model.Text : string.Empty, ItemStyle.TextInput));

            return l;
        }

	    public IEnumerable<BaseEntry> GetBarrierEdit(BarrierModel model)
	    {
            var l = new List<BaseEntry>();

            l.Add(new HeaderEntry(EntryType.Header, "Stolperstein"));

            l.Add(new Entry(EntryType.SectionId, "Lebensbereich",
                model?.IdSection == null ? string.Empty : model.SectionText,
                model?.IdSection == null ? ItemStyle.ArrowRight : ItemStyle.Value));

            l.Add(new Entry(EntryType.Text, "Bezeichnung", model != null ? model.Text : string.Empty, ItemStyle.TextInput));

            l.Add(new Entry(EntryType.Abhilfe, "Abhilfe", model != null ? model.Abhilfe : string.Empty, ItemStyle.TextInput));

            return l;
        }

	    public IEnumerable<BaseEntry> GetOverview()
	    {
            var l = new List<BaseEntry>();

            l.Add(new HeaderEntry(EntryType.Header, "Lebensbereiche"));

	        // Without sections the overview holds only its header.
	        if (Sections != null && Sections.Any())
	        {
	            l.AddRange(GetRGBItems(EntryType.Items, Sections));
	        }

            return l;
        }

        /// <summary>
        /// Each setter returns this so that calls can be chained, e.g. new
        /// Layout().SetTasks(t).SetAims(a).GetDetail(false).
        /// </summary>
        public Layout SetBarriers(IEnumerable<ITextValue> values)
	    {
	        Barriers = values;
            return this;
	    }

	    public Layout SetAims(IEnumerable<ITextValue> values)
	    {
            Aims = values;
            return this;
        }

	    public Layout SetTasks(IEnumerable<ITextValue> values)
	    {
	        Tasks = values;
	        return this;
	    }

	    public Layout SetSections(IEnumerable<ITextValue> values)
	    {
	        Sections = values;
	        return this;
	    }

        /// <summary>
        /// The item's Id serves both as the row's value and as its key, so a row carries no text
        /// value beyond its label.
        /// </summary>
        private IEnumerable<Entry> GetValueItems(int type, IEnumerable<ITextValue> values, 
            ItemStyle style = ItemStyle.KeyOnly)
        {
            var l = new List<Entry>();
            foreach (var value in values)
                l.Add(new Entry(type, value.Text, value.Id.ToString(), value.Id.ToString(), style));

            return l;
        }

        /// <summary>
        /// Works like GetValueItems, but the value is the section's colour string so that the row
        /// can show a colour tag.
        /// </summary>
        private IEnumerable<Entry> GetRGBItems(int type, IEnumerable<ITextValue> values)
        {
            var list = new List<Entry>();
            foreach (var value in values)
                list.Add(new Entry(type, value.Text, value.ColorRGB, value.Id.ToString(), ItemStyle.ColorTag));

            return list;
        }
    }
}
