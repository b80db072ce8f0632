namespace Ixvirio.Persistence.Calendar {
    /// <summary>
    /// Names the XML file that holds the calendar.
    /// </summary>
    public class XmlConfiguration : IXmlConfiguration {
        public string FullFileName { get; private set; }

        public XmlConfiguration( string fullFileName ) {
            FullFileName = fullFileName;
        }
    }
}
