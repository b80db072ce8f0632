namespace Ixvirio.Persistence.Calendar.RepetitionProvider {
    /// <summary>
    /// A selectable repetition: the mode id and its display text.
    /// </summary>
    public class Repetition {
        public int IdMode { get; set; }
        public string Text { get; set; }
    }
}
