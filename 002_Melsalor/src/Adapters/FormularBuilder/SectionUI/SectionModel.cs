/*
 * Carries data between the persisted Section and Task objects and the edit forms, and wraps
 * sections, aims, barriers and tasks as ITextValue rows for the list layouts. SectionModel and
 * TaskModel copy fields out of an entity in their constructors and write them back with Transfer.
 * Transfer writes into an entity the caller supplies, together with its related colour or section,
 * and returns that same instance. The adapters read through to the wrapped entity on every access
 * instead of copying its values.
 */
using System.Collections.Generic;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.SectionUI
{
    public class SectionModel
    {
        public int? Id { get; set; }
        public int? IdColor { get; set; }
        public string RGBColor { get; set; }
        public string Bezeichnung { get; set; }
        public string Notiz { get; set; }
        public bool Evaluate { get; set; }
        public bool Remind { get; set; }

        public SectionModel()
        {
            // A new section defaults to being evaluated; Remind stays false.
            Evaluate = true;
        }

        public SectionModel(Section item)
        {
            Id = item.Id;
            IdColor = item.Color.Id;
            // The stored code gets a leading '#' for display. Transfer does not read RGBColor or
            // IdColor back; the colour object is passed in separately.
            RGBColor = "#" + item.Color.RGBCode;
            Bezeichnung = item.Bezeichnung;
            Notiz = item.Notizen;
            Evaluate = item.DefaultEvaluate;
            Remind = item.Remind;
        }

        /// <summary>
        /// Id is left untouched, so the same method serves both new and existing sections.
        /// </summary>
        public Section Transfer(Section item, Ixvirio.Model.Color color)
        {
            item.Bezeichnung = Bezeichnung;
            item.DefaultEvaluate = Evaluate;
            item.Remind = Remind;
            item.Notizen = Notiz;
            item.Color = color;
            return item;
        }
    }

    public class SectionClassAdapter : ITextValue
    {
        private Section instance;

        public string ColorRGB => "#" + instance.Color.RGBCode;

        /// <summary>
        /// Id.Value throws InvalidOperationException when the wrapped entity has no Id, so wrapped
        /// sections need one; the other adapters follow the same rule.
        /// </summary>
        public int Id => instance.Id.Value;

        public string Text => instance.Bezeichnung;

        public SectionClassAdapter(Section item)
        {
            instance = item;
        }

        public static IEnumerable<SectionClassAdapter> Convert(IEnumerable<Section> items)
        {
            var list = new List<SectionClassAdapter>();
            foreach (var item in items)
            {
                // Deleted sections are filtered out here; the aim, barrier and task adapters below
                // convert every item.
                if (!item.Deleted)
                    list.Add(new SectionClassAdapter(item));
            }

            return list;
        }
    }

    public class AimClassAdapter : ITextValue
    {
        private Aim instance;

        /// <summary>
        /// Aims have no colour, unlike sections; the empty string fills the ITextValue contract.
        /// </summary>
        public string ColorRGB => string.Empty;

        public int Id => instance.Id.Value;

        public string Text => instance.Title;

        public AimClassAdapter(Aim item)
        {
            instance = item;
        }

        public static IEnumerable<AimClassAdapter> Convert(IEnumerable<Aim> items)
        {
            var list = new List<AimClassAdapter>();
            foreach (var item in items)
            {
                list.Add(new AimClassAdapter(item));
            }

            return list;
        }
    }

    public class BarrierClassAdapter : ITextValue
    {
        private Barrier instance;

        public string ColorRGB => string.Empty;

        public int Id => instance.Id.Value;

        public string Text => instance.Text;

        public BarrierClassAdapter(Barrier item)
        {
            instance = item;
        }

        public static IEnumerable<BarrierClassAdapter> Convert(IEnumerable<Barrier> items)
        {
            var list = new List<BarrierClassAdapter>();
            foreach (var item in items)
            {
                list.Add(new BarrierClassAdapter(item));
            }

            return list;
        }
    }

    public class TaskClassAdapter : ITextValue
    {
        private Ixvirio.Model.Task instance;

        public string ColorRGB => string.Empty;

        public int Id => instance.Id.Value;

        public string Text => instance.Text;

        public TaskClassAdapter(Ixvirio.Model.Task item)
        {
            instance = item;
        }

        public static IEnumerable<TaskClassAdapter> Convert(IEnumerable<Ixvirio.Model.Task> items)
        {
            var list = new List<TaskClassAdapter>();
            foreach (var item in items)
            {
                list.Add(new TaskClassAdapter(item));
            }

            return list;
        }
    }

    public class TaskModel
    {
        public int? Id { get; set; }
        public int? IdSection { get; set; }
        public string SectionText { get; set; }
        public string Text { get; set; }
        public string Notice { get; set; }
        public bool Recurring { get; set; }

        public TaskModel()
        {
        }

        public TaskModel(Ixvirio.Model.Task item)
        {
            Id = item.Id;
            // Requires the task to have a section with an Id; the section name is kept for showing
            // in the picker row.
            IdSection = item.Section.Id.Value;
            SectionText = item.Section.Bezeichnung;
            Text = item.Text;
            Notice = item.Notice;
            Recurring = item.Recurring;
        }

        public Ixvirio.Model.Task Transfer(Ixvirio.Model.Task item, Section section)
        {
            // The section comes from the caller because the model holds only its Id and name; the
            // task's Id stays as it is.
            item.Section = section;
            item.Text = Text;
            item.Notice = Notice;
            item.Recurring = Recurring;
            return item;
        }
    }
}
