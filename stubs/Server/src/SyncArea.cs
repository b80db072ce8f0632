// Stand-in for the platform's SyncService.asmx (client: Ixvirio.Source.Android.SyncWS.SyncService): keeps the tables
// the Match calls send per user, the device statistics, the backup files, and the PIN reset token.
using System;
using System.Linq;
using Ixvirio.Source.Android.SyncWS;

namespace Server
{
    public class SyncArea : SoapArea
    {
        public SyncArea(Platform platform)
        {
            Match<Aim>(platform, "MatchAims", "Aim");
            Match<Barrier>(platform, "MatchBarriers", "Barrier");
            Match<Task>(platform, "MatchTasks", "Task");
            Match<Section>(platform, "MatchSections", "Section");
            Match<Timeframe>(platform, "MatchTimeframes", "Timeframe");
            Match<AssignedTask>(platform, "MatchAssignedTasks", "AssignedTask");
            Match<Evaluation>(platform, "MatchEvaluation", "Evaluation");
            Match<AimEvaluation>(platform, "MatchAimEvaluations", "AimEvaluation");
            Match<BarrierEvaluation>(platform, "MatchBarrierEvaluations", "BarrierEvaluation");
            Match<DailyEvaluation>(platform, "MatchDailies", "DailyEvaluation");
            Match<Answer>(platform, "MatchAnswers", "Answer");
            Match<SocioData>(platform, "MatchSocioData", "SocioData");

            On("SendHardwareStats", call =>
            {
                platform.User(call.Get<int>("idUser")).HardwareStats.Add(call.Get<HardwareStats>("stats"));
                return null;
            });
            On("IsDeleted", call => platform.User(call.Get<int>("idUser")).Deleted);
            On("ValidVersion", call =>
            {
                var user = platform.User(call.Get<int>("idUser"));
                return user.BackupVersion != 0 && user.BackupVersion == call.Get<long>("version");
            });
            On("Backup", call =>
            {
                var user = platform.User(call.Get<int>("idUser"));
                user.Backup = new[]
                {
                    new BackupFile { Filename = "Melsalor.db3", Data = call.Get<byte[]>("database") ?? new byte[0] },
                    new BackupFile { Filename = "Calendar.xml", Data = call.Get<byte[]>("calendar") ?? new byte[0] },
                    new BackupFile { Filename = "Notification.xml", Data = call.Get<byte[]>("notification") ?? new byte[0] }
                };
                // A later backup always gets a later timestamp.
                user.BackupVersion = Math.Max(DateTime.UtcNow.Ticks, user.BackupVersion + 1);
                return user.BackupVersion;
            });
            On("Restore", call => platform.User(call.Get<int>("idUser")).Backup);
            On("SendRestoreRequest", call =>
            {
                int id = call.Get<int>("idUser");
                platform.User(id).PinResetToken = Guid.NewGuid().ToString("N").Substring(0, 8);
                // The mail to the user: the token is written to the log.
                if (platform.Log != null)
                    platform.Log.WriteLine("PIN reset token for user {0}: {1}", id, platform.User(id).PinResetToken);
                return null;
            });
            On("RestorePin", call =>
            {
                var user = platform.User(call.Get<int>("idUser"));
                string token = call.Get<string>("pinResetToken");
                if (user.PinResetToken == null || token != user.PinResetToken)
                    return false;
                user.PinResetToken = null;
                return true;
            });
        }

        /// <summary>The array the call sends becomes the user's table; the previous one is replaced.</summary>
        void Match<T>(Platform platform, string operation, string table)
        {
            On(operation, call =>
            {
                platform.User(call.Get<int>("idUser")).Tables[table] = call.Get<T[]>("items") ?? new T[0];
                return null;
            });
        }
    }
}
