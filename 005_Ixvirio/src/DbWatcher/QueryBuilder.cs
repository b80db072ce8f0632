using System;

namespace Ixvirio.DbWatcher
{
    public class QueryBuilder
    {
        /// <summary>
        /// Erstellt ein Insert Query von den Instruction Items. Die Values müssen in der Reihenfolge stehen, wie sie eingetragen werden soll.
        /// </summary>
        /// <param name="item">Die Instruction zur Erstellung eines Queries</param>
        /// <returns>Gibt das SQL Query als string wieder</returns>
        public static string CreateInsertQuery(Instruction item)
        {
            // Table and column names are pasted into the text, and values are bound as @name
            // parameters.
            var command = "INSERT INTO @@TABLE@@ (@@STRUCT@@) VALUES (@@DATA@@);";

            var struktur = string.Empty;
            var data = string.Empty;

            // Needs at least one value; with none, Substring gets a length of -2 and throws.
            foreach (var name in item.Values.Keys)
            { 
                struktur += "@" + name + ", ";
                data += name + ", ";
            }

            struktur = struktur.Substring(0, struktur.Length - ", ".Length);
            data = data.Substring(0, data.Length - ", ".Length);

            // The placeholders cross over: data holds plain column names and goes into the column
            // list, struktur holds @parameters and goes into VALUES. For Name, Age this gives
            // "INSERT INTO T (Name, Age) VALUES (@Name, @Age);".
            return command.Replace("@@TABLE@@", item.Table).Replace("@@STRUCT@@", data).Replace("@@DATA@@", struktur);
        }
    }
}
