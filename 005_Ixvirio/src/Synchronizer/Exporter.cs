/*
 * Abstract source of T items: Read returns them as a sequence, and Importer.Write accepts such an
 * exporter.
 */
using System.Collections.Generic;

namespace Ixvirio.Synchronizer
{
    public abstract class Exporter<T>
    {
        public abstract IEnumerable<T> Read();
    }
}
