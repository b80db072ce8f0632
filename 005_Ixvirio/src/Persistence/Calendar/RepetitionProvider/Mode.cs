namespace Ixvirio.Persistence.Calendar.RepetitionProvider {
    /// <summary>
    /// Repetition modes; the value is the mode id stored as IdRepetition (0 = no repetition).
    /// </summary>
    public enum Mode {
        None = 0,
        Daily = 1,
        WorkingDays = 2,
        Weekly = 3,
        Monthly = 4,
        Yearly = 5
    }
}
