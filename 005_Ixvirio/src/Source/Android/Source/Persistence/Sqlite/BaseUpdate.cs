using System.Collections.Generic;

namespace Ixvirio.Source.Android.Source.Persistence.Sqlite
{
    /// <summary>
    /// One structure step: the SQL statements a derived class adds to Updates in its constructor,
    /// run in that order by ContextUpdates.RunUpdates.
    /// </summary>
    public abstract class BaseUpdate
    {
        public List<string> Updates { get; private set; }

        /// <summary>
        /// The class name, recorded in StructureUpdates once the step has run, so renaming a step
        /// makes it run again.
        /// </summary>
        public string Identifier { get; private set; }

        /// <summary>
        /// Registers the step, which is why Updater.Prepare only constructs the steps. The derived
        /// constructor fills Updates afterwards, on the same registered instance.
        /// </summary>
        protected BaseUpdate()
        {
            Updates = new List<string>();
            Identifier = GetType().Name;
            ContextUpdates.Register(this);
        }
    }
}
