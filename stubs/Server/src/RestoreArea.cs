// Stand-in for the platform's RestoreService.asmx (client: Ixvirio.Source.Android.RestoreWS.RestoreService): each Get
// call answers with the table that SyncService's Match calls kept for the user (the restore service answers in the sync
// service's wire types). Change records are never sent by the app, so none are kept.
using System;
using System.Linq;
using RestoreWS = Ixvirio.Source.Android.RestoreWS;
using SyncWS = Ixvirio.Source.Android.SyncWS;

namespace Server
{
    public class RestoreArea : SoapArea
    {
        public RestoreArea(Platform platform)
        {
            Get<SyncWS.Aim>(platform, "GetAims", "Aim");
            Get<SyncWS.Barrier>(platform, "GetBarriers", "Barrier");
            Get<SyncWS.Task>(platform, "GetTasks", "Task");
            Get<SyncWS.Section>(platform, "GetSections", "Section");
            Get<SyncWS.Timeframe>(platform, "GetTimeframes", "Timeframe");
            Get<SyncWS.AssignedTask>(platform, "GetAssignedTasks", "AssignedTask");
            Get<RestoreWS.ChangeRecord>(platform, "GetChangeRecords", "ChangeRecord");
        }

        void Get<T>(Platform platform, string operation, string table)
        {
            On(operation, call =>
            {
                Array kept;
                if (!platform.User(call.Get<int>("idUser")).Tables.TryGetValue(table, out kept))
                    return new T[0];
                return kept.Cast<T>().ToArray();
            });
        }
    }
}
