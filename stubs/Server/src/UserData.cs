// Stand-in for the coaching platform: what it keeps for one user.
using System;
using System.Collections.Generic;
using Ixvirio.Source.Android.SyncWS;
using Ixvirio.Source.Android.VersionedSyncWS;

namespace Server
{
    public class UserData
    {
        /// <summary>The last array each Match call sent, by the call's table (Aim, Section, Timeframe ...).</summary>
        public Dictionary<string, Array> Tables { get; } = new Dictionary<string, Array>();

        /// <summary>The versioned sync's records by "Entity/Key"; a record replaces the one with the same key.</summary>
        public Dictionary<string, SyncRecord> Records { get; } = new Dictionary<string, SyncRecord>();

        public List<HardwareStats> HardwareStats { get; } = new List<HardwareStats>();

        /// <summary>The files of the latest backup and its timestamp (0: none yet).</summary>
        public BackupFile[] Backup { get; set; } = new BackupFile[0];
        public long BackupVersion { get; set; }

        /// <summary>The token the platform issued (null: none).</summary>
        public string AuthToken { get; set; }

        /// <summary>Set by a coach: the app clears the PIN at its next start and resets the flag.</summary>
        public bool PinForceReset { get; set; }

        /// <summary>The PIN reset token "mailed" to the user by SendRestoreRequest (null: none asked for).</summary>
        public string PinResetToken { get; set; }

        /// <summary>The account was deleted on the platform.</summary>
        public bool Deleted { get; set; }

        /// <summary>The values of the user's versioned records of that entity, one dictionary a record.</summary>
        public List<Dictionary<string, string>> RecordsOf(string entity)
        {
            var rows = new List<Dictionary<string, string>>();
            foreach (var record in Records.Values)
            {
                if (record.Entity != entity)
                    continue;
                var row = new Dictionary<string, string>();
                foreach (var field in record.Fields ?? new SyncField[0])
                    row[field.Name] = field.Value;
                rows.Add(row);
            }
            return rows;
        }
    }
}
