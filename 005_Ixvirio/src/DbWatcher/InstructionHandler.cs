/*
 * Collects instructions from the registered donators, stores the ones not yet in the database, and
 * later runs the pending ones through scripts chosen by type. The constructor order matters. The
 * context first creates the table, then the donators and scripts are set up, and last the donated
 * instructions are merged into storage. Apply is the entry point that runs instructions for one
 * version and table and marks them done.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ixvirio.Persistence.Sqlite;

using Mono.Data.Sqlite;

namespace Ixvirio.DbWatcher
{
    public class InstructionHandler
    {
        private ISqliteConnection Connection;

        public Dictionary<InstructionType,IScript> Scripting { get; private set; }

        public List<IDonator> Donators { get; private set; }

        public ContextInstruction Context { get; private set; }

        public InstructionHandler(ISqliteConnection connection)
        {
            Connection = connection;
            Context = new ContextInstruction(connection);
            InitDonators();
            InitScripting();
            InitInstructions();
        }

        public void Apply(int version, string table)
        {
            // Selects pending instructions for this table whose Version lies in [version, version
            // + 1): for version 2 that takes 2.0 and 2.5 but not 3.0.
            foreach (var item in Context.Load().ToList().FindAll(x => !x.Done && x.Version >= version && x.Version < version + 1 && x.Table == table))
            {
                foreach (var skript in Scripting.Keys)
                {
                    if (skript == item.Type)
                    {
                        // Runs the script registered for the instruction's Type; if no script
                        // matches, nothing runs, yet SetDone below still marks the instruction
                        // done.
                        Scripting[skript].Execute(item);
                    }
                }

                SetDone(item);
            }
        }

        private void AddInstructions(List<Instruction> items)
        {
            // hohl alle bisher bekannten Instruktionen
            var hold = Context.Load();

            foreach (var item in items)
            {
                // An instruction is saved only if no stored one matches it under IsEqual, so
                // constructing the handler again does not duplicate rows.
                var exists = false;

                foreach (var in_hold in hold)
                {
                    if (IsEqual(item, in_hold))
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    Context.Save(item);
                }
            }
        }

        private bool IsEqual(Instruction instruction1, Instruction instruction2)
        {
            // Done, Id and Additional are ignored; Values are compared as serialized text, which
            // depends on each dictionary's key order.
            return instruction1.Table == instruction2.Table
                    && instruction1.Type == instruction2.Type
                    && instruction1.Version == instruction2.Version
                    && Instruction.ConvertValues(instruction1.Values) == Instruction.ConvertValues(instruction2.Values);
        }

        private void InitScripting()
        {
            var scripting = new Dictionary<InstructionType, IScript>();

            scripting.Add(InstructionType.Insert, new InsertScript(Connection));
            scripting.Add(InstructionType.InsertUserId, new InsertUserIdScript(Connection));
            scripting.Add(InstructionType.SetAsSystemSection, new SetAsSystemSection(Connection));
            Scripting = scripting;
        }

        private void InitDonators()
        {
            var donators = new List<IDonator>();

            donators.Add(new SectionDonator());

            Donators = donators;
        }

        private void InitInstructions()
        {
            var instructions = new List<Instruction>();

            foreach (var item in Donators)
            {
                instructions.AddRange(item.GetInstructions());
            }
       
            // Sorted by Version, then by Table, before saving, so new rows receive Ids in that
            // order.
            AddInstructions(instructions.OrderBy<Instruction, double>(x => x.Version).ThenBy<Instruction, string>(x => x.Table).ToList());
        }

        private void SetDone(Instruction item)
        {
            // Saved at once, so a later Apply for the same version skips this instruction.
            item.Done = true;
            Context.Save(item);
        }

        private void HandleQuery(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection(Connection.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }
        }
    }
}
