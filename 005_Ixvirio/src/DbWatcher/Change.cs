/*
 * Holds one row of the Change table as ContextChange reads and writes it; a null Id marks an item
 * not yet stored, so Save inserts it.
 */
using System;

namespace Ixvirio.DbWatcher
{
    public class Change
    {
        internal int? Id { get; set; }
        internal string Description { get; set; }
        internal ChangeTyp Typ { get;set; }
        internal string Table { get; set; }
        internal string Column { get; set; }
        internal string ColumnTyp { get; set; }
        internal int Version { get; set; }
        internal bool Done { get; set; }
        internal string Default { get; set; }

        internal Change()
        {
        }
    }
}
