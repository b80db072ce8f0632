/*
 * Abstract sink whose Write takes an Exporter of T and returns a sequence of validation Result
 * objects.
 */
using System.Collections.Generic;
using Ixvirio.Validator;

namespace Ixvirio.Synchronizer
{
    public abstract class Importer<T>
    {
        public abstract IEnumerable<Result<T>> Write(Exporter<T> exporter);
    }
}
