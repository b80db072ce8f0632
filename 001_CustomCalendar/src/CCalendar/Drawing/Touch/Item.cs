/*
 * An entry shown inside a calendar container. User items display a one-based position prefix taken
 * from Sort, while calendar-internal items show their text unchanged.
 */
using CustomCalendar.DrawModel;

namespace CustomCalendar.CCalendar.Drawing.Touch
{
    public class Item : IContentItem
    {
        public int Id { get; set; }
        public int Sort { get; set; }
        public bool IsCalendarInternal { get; set; }

        private string _Text;
        public string Text 
        {
            get 
            {
                // Sort 0 with text "A" reads "1. A".
                return IsCalendarInternal 
                    ? _Text 
                    : (Sort + 1) + ". " + _Text;
            }
            set { _Text = value; }
        }
        public Item(int id, int sort, string text)
        {
            this.Id = id;
            this.Sort = sort;
            this.Text = text;
        }
    }
}
