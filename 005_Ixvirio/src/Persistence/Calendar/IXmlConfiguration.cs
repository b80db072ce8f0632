/*
 * Exposes only the full file name of an XML configuration.
 */
namespace Ixvirio.Persistence.Calendar {
    public interface IXmlConfiguration {
        string FullFileName { get; }
    }
}
